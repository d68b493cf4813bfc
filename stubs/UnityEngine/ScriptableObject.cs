// Stand-in for UnityEngine.ScriptableObject (Unity engine): a data asset; gets OnEnable when created or loaded.
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            var so = Activator.CreateInstance<T>();
            Player.Enable(so);
            return so;
        }
    }
}
