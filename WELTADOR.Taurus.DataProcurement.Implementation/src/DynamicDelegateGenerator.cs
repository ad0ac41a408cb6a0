using System;
using System.Reflection;
using System.Reflection.Emit;
using WELTADOR.Common.Logger;

namespace DynamicDelegateGenerator
{
    public delegate object DynamicDelegate(params object[] parameters);

    /// <summary>
    /// Builds delegates that take a loose object array and call a method with typed arguments.
    /// </summary>
    public static class DynamicDelegateGenerator
    {
        /// <summary>
        /// Erzeugt einen dynamischen Delegaten, durch Typumwandlung von einem verallgemeinerten Methodenaufruf auf konkrete typisierte Parameter
        /// </summary>
        /// <param name="implementation">Implementierung des zu Grunde liegenden Sharp-Objektes</param>
        /// <returns>Der Delegat der auf die zugrunde liegende Methode einer Klasse verweist</returns>
        public static DynamicDelegate Create(object implementation, MethodInfo methodInfo)
        {
            LocalLogger.Enter(implementation, methodInfo);
            var dynamicDelegateInfo = typeof(DynamicDelegate).GetMethod("Invoke");
            ParameterInfo[] delegateParams = dynamicDelegateInfo.GetParameters();
            // The dynamic method takes (object, object[]). Binding implementation in
            // CreateDelegate fills the first parameter, which leaves the delegate signature.
            Type[] dynamicMethodParams = new Type[delegateParams.Length + 1];
            dynamicMethodParams[0] = typeof(Object); // first parameter is the "this" for instance methods, in this case consider it static
            for (int i = 0; i < delegateParams.Length; ++i)
                dynamicMethodParams[i + 1] = delegateParams[i].ParameterType;

            // The last argument skips visibility checks, so non-public methods can be called.
            var dynamicMethod = new DynamicMethod("Dynamic" + methodInfo.Name + "Delegate", dynamicDelegateInfo.ReturnType, dynamicMethodParams, methodInfo.DeclaringType.Module, true);
            ILGenerator il = dynamicMethod.GetILGenerator();
            var methodParams = methodInfo.GetParameters();

            il.Emit(OpCodes.Ldarg_0); // zugrunde liegende sharp objekt leifern

            // es gibt einen sonderfall bei parameter arrays, diese werden nämlich weitergereicht ohne sie erneut einpacken zu müssen
            var parameters = methodInfo.GetParameters();
            if (parameters.Length == 1 && parameters[0].ParameterType == typeof(object[]))
            {
                // The caller's array is passed on as it is, so calling the delegate with (a, b)
                // hands the method new object[] { a, b }.
                il.Emit(OpCodes.Ldarg_1);
            }
            else // ist kein parameter array, also parameter einzeln bereitstellen
            {
                // An array shorter than the parameter list throws IndexOutOfRangeException at call
                // time. A null or wrongly typed value for a value-type parameter throws.
                for (int i = 0; i < methodParams.Length; ++i)
                {
                    il.Emit(OpCodes.Ldarg_1); // "parameters" array
                    il.Emit(OpCodes.Ldc_I4, i); // i'te index, also den i'ten parameter
                    il.Emit(OpCodes.Ldelem_Ref); // parameter aus array laden
                    if (methodParams[i].ParameterType.IsValueType) // wertetyp: allokieren gemäß korrektem typ
                        il.Emit(OpCodes.Unbox_Any, methodParams[i].ParameterType);
                    else // referenztyp: typ casten
                        il.Emit(OpCodes.Castclass, methodParams[i].ParameterType);
                }
            }

            // Call, not Callvirt, runs exactly this method without virtual dispatch, even when a
            // subclass overrides it.
            il.EmitCall(OpCodes.Call, methodInfo, null); // Methode mit den parametern aufrufen

            // rückgabewert verarbeiten (void ist kein wert)
            if (methodInfo.ReturnType == typeof(void))
                il.Emit(OpCodes.Ldnull);
            else if (methodInfo.ReturnType.IsValueType) // wertetyp: boxen
                il.Emit(OpCodes.Box, methodInfo.ReturnType);

            il.Emit(OpCodes.Ret); // Methode beenden
            // implementation becomes argument 0, so it must be an instance of the declaring type.
            var result =  (DynamicDelegate)dynamicMethod.CreateDelegate(typeof(DynamicDelegate), implementation);
            LocalLogger.Leave(result);
            return result;
        }
    }
}
