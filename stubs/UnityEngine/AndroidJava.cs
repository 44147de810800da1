// Stands in for Unity's Android bridge (AndroidJavaObject, AndroidJavaClass). Each call goes to the
// phone's Java side: C# classes registered under their Java class names with
// AndroidJavaObject.RegisterJavaClass (stubs/Sdk registers them: AndroidPhone.JavaSide.Register()).
// Java objects are instances of those classes, static members are static C# members, a method is
// picked by name and argument types. An unregistered class or an unknown member logs that it is not
// on this device and gives the default value.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        private static readonly Dictionary<string, Type> s_dtyJavaClasses = new Dictionary<string, Type>();

        private readonly string m_sClassName;
        private readonly Type m_Type;
        private readonly object m_Object;

        public static void RegisterJavaClass(string className, Type type)
        {
            lock (s_dtyJavaClasses)
            {
                s_dtyJavaClasses[className] = type;
            }
        }

        /// <summary>
        /// A class name that is not registered only logs here and leaves an object whose calls and
        /// fields all give default values, whereas Unity's constructor throws an
        /// AndroidJavaException when the Java class is not found.
        /// </summary>
        public AndroidJavaObject(string className, params object[] args) : this(className, FindClass(className), null)
        {
            if (m_Type == null)
            {
                NotOnDevice("new");
                return;
            }
            try
            {
                m_Object = Activator.CreateInstance(m_Type, Unwrap(args));
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        internal AndroidJavaObject(string className, Type type, object obj)
        {
            m_sClassName = className;
            m_Type = type;
            m_Object = obj;
        }

        public void Call(string methodName, params object[] args)
        {
            Invoke(methodName, args, false);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return ToResult<T>(Invoke(methodName, args, false));
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Invoke(methodName, args, true);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return ToResult<T>(Invoke(methodName, args, true));
        }

        public T Get<T>(string fieldName)
        {
            return ToResult<T>(GetField(fieldName, false));
        }

        public T GetStatic<T>(string fieldName)
        {
            return ToResult<T>(GetField(fieldName, true));
        }

        /// <summary>
        /// Empty in this stub; Unity's Dispose releases the reference the object holds to its Java
        /// object.
        /// </summary>
        public void Dispose()
        {
        }

        internal static Type FindClass(string className)
        {
            lock (s_dtyJavaClasses)
            {
                Type type;
                return s_dtyJavaClasses.TryGetValue(className, out type) ? type : null;
            }
        }

        private static string ClassNameOf(Type type)
        {
            lock (s_dtyJavaClasses)
            {
                foreach (KeyValuePair<string, Type> pair in s_dtyJavaClasses)
                {
                    if (pair.Value == type)
                    {
                        return pair.Key;
                    }
                }
            }
            return type.FullName;
        }

        private void NotOnDevice(string member)
        {
            Debug.Log("AndroidJava: " + m_sClassName + "." + member + " is not on this device");
        }

        private object Invoke(string methodName, object[] args, bool bStatic)
        {
            if (m_Type == null)
            {
                NotOnDevice(methodName);
                return null;
            }
            object[] javaArgs = Unwrap(args);
            MethodInfo method = FindMethod(methodName, javaArgs, bStatic);
            // A method that no registered member matches logs and gives null (or default(T)
            // through ToResult), where Unity throws an AndroidJavaException for a Java method it
            // cannot find.
            if (method == null)
            {
                NotOnDevice(methodName);
                return null;
            }
            try
            {
                return method.Invoke(bStatic ? null : m_Object, javaArgs);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                return null;
            }
        }

        private MethodInfo FindMethod(string methodName, object[] args, bool bStatic)
        {
            BindingFlags flags = BindingFlags.Public | (bStatic ? BindingFlags.Static | BindingFlags.FlattenHierarchy : BindingFlags.Instance);
            foreach (MethodInfo method in m_Type.GetMethods(flags))
            {
                ParameterInfo[] parameters = method.GetParameters();
                if (method.Name != methodName || parameters.Length != args.Length)
                {
                    continue;
                }
                bool bMatch = true;
                for (int i = 0; i < args.Length && bMatch; i++)
                {
                    Type paramType = parameters[i].ParameterType;
                    bMatch = args[i] == null ? !paramType.IsValueType : paramType.IsInstanceOfType(args[i]);
                }
                if (bMatch)
                {
                    return method;
                }
            }
            return null;
        }

        private object GetField(string fieldName, bool bStatic)
        {
            if (m_Type == null)
            {
                NotOnDevice(fieldName);
                return null;
            }
            BindingFlags flags = BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy | (bStatic ? 0 : BindingFlags.Instance);
            FieldInfo field = m_Type.GetField(fieldName, flags);
            if (field != null)
            {
                return field.GetValue(field.IsStatic ? null : m_Object);
            }
            PropertyInfo property = m_Type.GetProperty(fieldName, flags);
            if (property != null)
            {
                return property.GetValue(property.GetMethod.IsStatic ? null : m_Object);
            }
            NotOnDevice(fieldName);
            return null;
        }

        private static object[] Unwrap(object[] args)
        {
            object[] javaArgs = new object[args == null ? 0 : args.Length];
            for (int i = 0; i < javaArgs.Length; i++)
            {
                AndroidJavaObject javaObject = args[i] as AndroidJavaObject;
                javaArgs[i] = javaObject != null ? javaObject.m_Object : args[i];
            }
            return javaArgs;
        }

        private static T ToResult<T>(object value)
        {
            if (value == null)
            {
                return default(T);
            }
            if (typeof(T) == typeof(AndroidJavaObject))
            {
                return (T)(object)new AndroidJavaObject(ClassNameOf(value.GetType()), value.GetType(), value);
            }
            return (T)value;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, FindClass(className), null)
        {
        }
    }
}
