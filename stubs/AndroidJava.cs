// Stand-in for Unity's bridge to Android's Java classes. There is no Java VM here: the
// constructor, Call, CallStatic and GetStatic only print each call, with its class name and
// arguments, and keep it in Debug.lines.
namespace UnityEngine
{
    public class AndroidJavaObject
    {
        internal string className;

        internal AndroidJavaObject() { }

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            Log("new " + className, args);
        }

        public void Call(string methodName, params object[] args) { Log(className + "." + methodName, args); }

        internal static void Log(string call, object[] args) { Debug.Log("java: " + call + "(" + string.Join(", ", args) + ")"); }

        public override string ToString() { return className; }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
            this.className = className;
            Debug.Log("java: class " + className);
        }

        public void CallStatic(string methodName, params object[] args) { Log(className + "." + methodName, args); }

        // The field's value stands for itself, named after the class and the field.
        public T GetStatic<T>(string fieldName)
        {
            Debug.Log("java: " + className + "." + fieldName);
            return (T)(object)new AndroidJavaObject { className = className + "." + fieldName };
        }
    }
}
