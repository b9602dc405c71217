// Stand-in for the Unity engine (UnityEngine): a plain version that lets the game's code run.
using System;

namespace UnityEngine
{
    // There is no Java VM here: every call is logged and answers its type's default.
    public class AndroidJavaObject
    {
        protected readonly string className;

        protected AndroidJavaObject(string className)
        {
            this.className = className;
            Debug.Log("AndroidJavaObject: new " + className + " (no Java here)");
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            Debug.Log("AndroidJavaObject: " + className + "." + methodName + " (no Java here)");
            return default(T);
        }

        public T GetStatic<T>(string fieldName)
        {
            Debug.Log("AndroidJavaObject: " + className + "." + fieldName + " (no Java here)");
            return default(T);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
