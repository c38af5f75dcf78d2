/*
 * Engine stand-in: calls into the Android (Java) side. The "Java" classes are .NET objects that the
 * host registers by class name; a static field is read from the registered object's public field or
 * property, and a method call goes to the wrapped object's public method of that name and argument
 * count. An unknown class, field or method throws, as a missing Java member does.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class AndroidJavaException : Exception
    {
        internal AndroidJavaException(string message, Exception innerException = null) : base(message, innerException)
        {
        }
    }

    public class AndroidJavaObject : IDisposable
    {
        private readonly object Target;

        internal AndroidJavaObject(object target)
        {
            Target = target;
        }

        public void Call(string methodName, params object[] args)
        {
            Invoke(methodName, args);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return Convert<T>(Invoke(methodName, args));
        }

        public T GetStatic<T>(string fieldName)
        {
            // Reads public instance members of the registered object as well as static ones;
            // Unity's GetStatic reads only a static field of the Java class.
            const BindingFlags Flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static;
            PropertyInfo property = Target.GetType().GetProperty(fieldName, Flags);
            FieldInfo field = Target.GetType().GetField(fieldName, Flags);
            if (property == null && field == null)
            {
                throw new AndroidJavaException("java.lang.NoSuchFieldError: " + fieldName);
            }
            return Convert<T>(property != null ? property.GetValue(Target) : field.GetValue(Target));
        }

        /// <summary>
        /// Does nothing here; Unity's Dispose releases the reference to the Java object.
        /// </summary>
        public void Dispose()
        {
        }

        private object Invoke(string methodName, object[] args)
        {
            args = (args ?? new object[] { null }).Select(a => a is AndroidJavaObject wrapped ? wrapped.Target : a).ToArray();
            // Takes the first public method with this name and argument count, then converts
            // arguments with Convert.ChangeType; Unity picks the Java method by a signature built
            // from the argument types.
            MethodInfo method = Target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
                .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length);
            if (method == null)
            {
                throw new AndroidJavaException("java.lang.NoSuchMethodError: " + methodName);
            }
            ParameterInfo[] parameters = method.GetParameters();
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] != null && !parameters[i].ParameterType.IsInstanceOfType(args[i]))
                {
                    args[i] = System.Convert.ChangeType(args[i], parameters[i].ParameterType);
                }
            }
            try
            {
                return method.Invoke(Target, args);
            }
            catch (TargetInvocationException exception)
            {
                throw new AndroidJavaException(exception.InnerException.GetType().Name + ": " + exception.InnerException.Message, exception.InnerException);
            }
        }

        private static T Convert<T>(object value)
        {
            if (value == null)
            {
                return default(T);
            }
            if (typeof(T) == typeof(AndroidJavaObject))
            {
                return (T)(object)(value as AndroidJavaObject ?? new AndroidJavaObject(value));
            }
            return value is T typed ? typed : (T)System.Convert.ChangeType(value, typeof(T));
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        internal static readonly Dictionary<string, object> Classes = new Dictionary<string, object>();

        public AndroidJavaClass(string className) : base(Find(className))
        {
        }

        private static object Find(string className)
        {
            if (!Classes.TryGetValue(className, out object javaClass))
            {
                throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);
            }
            return javaClass;
        }
    }
}
