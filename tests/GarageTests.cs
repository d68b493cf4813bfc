using UnityEngine;
using Xunit;

public class GarageTests : World
{
    [Fact]
    public void StartOpensTheMainMenuWithTheSavedCoins()
    {
        Assert.Equal("Garage", Scene());
        Assert.Equal("100", TextOf("txt_CoinsCount"));
        Assert.Contains("Garage", Run("show"));
    }
}
