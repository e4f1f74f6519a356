// Stand-in for Unity's UnityEngine.AndroidJavaObject: makes the stand-in of the Java class (stubs/Android, same full name) and calls its methods by name.
using System;
using System.Reflection;

namespace UnityEngine
{
    public sealed class AndroidJavaObject
    {
        private readonly object _instance;

        public AndroidJavaObject(string className, params object[] args)
        {
            // This stub looks for a C# type with the same full name in this assembly, whereas
            // Unity creates the Java class through JNI.
            Type type = typeof(EngineHost).Assembly.GetType(className);
            if (type == null)
            {
                throw new Exception("java.lang.ClassNotFoundException: " + className);
            }
            _instance = Activator.CreateInstance(type, args);
        }

        public void Call(string methodName, params object[] args)
        {
            Invoke(methodName, args);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            object result = Invoke(methodName, args);
            if (result == null)
            {
                return default(T);
            }
            return (T)Convert.ChangeType(result, typeof(T));
        }

        // the public instance method of that name taking as many parameters; the arguments are converted to its parameter types.
        private object Invoke(string methodName, object[] args)
        {
            args = args ?? new object[0];
            // The first public method matching the name and argument count wins here, whereas
            // Unity picks the Java overload from the argument types' JNI signature.
            foreach (MethodInfo m in _instance.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public))
            {
                ParameterInfo[] parameters = m.GetParameters();
                if (m.Name != methodName || parameters.Length != args.Length)
                {
                    continue;
                }
                object[] converted = new object[args.Length];
                for (int i = 0; i < args.Length; i++)
                {
                    converted[i] = args[i] == null ? null : Convert.ChangeType(args[i], parameters[i].ParameterType);
                }
                try
                {
                    return m.Invoke(_instance, converted);
                }
                catch (TargetInvocationException e)
                {
                    throw new Exception("Java exception in " + _instance.GetType().FullName + "." + methodName + ": " + e.InnerException.Message, e.InnerException);
                }
            }
            throw new Exception("java.lang.NoSuchMethodError: no method " + methodName + " with " + args.Length + " arguments in " + _instance.GetType().FullName);
        }
    }
}
