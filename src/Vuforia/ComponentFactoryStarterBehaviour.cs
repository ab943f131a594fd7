using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Vuforia
{
    /// <summary>
    /// This MonoBehaviour outlines the general pattern to set the IBehaviourComponentFactory
    /// at run time. This is required for platforms such as iOS and WebGL that don’t support Reflection
    /// or AddComponent scripting features. To use, create a class that inherits from this one and
    /// add 'using Vuforia;' to the top of the file.
    /// <see cref="VuforiaBehaviourComponentFactory"/>
    /// </summary>
    public class ComponentFactoryStarterBehaviour : MonoBehaviour
    {
        void Awake()
        {
            // get public and non-public methods on self with the FactorySetter attribute and execute them
            var methods = GetType().GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).ToList();
            // DeclaredOnly limits the search to methods declared on the runtime type itself, so a
            // subclass must declare its own FactorySetter methods.
            methods.AddRange(GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly));

            foreach (var method in methods)
            {
                foreach (var attr in method.GetCustomAttributes(true))
                {
                    if (attr is FactorySetter)
                    {
                        // A FactorySetter method must take no parameters and return void, or
                        // CreateDelegate throws.
                        var methodInvoker = Delegate.CreateDelegate(typeof(Action), this, method) as Action;
                        if (methodInvoker != null)
                        {
                            methodInvoker.Invoke();
                        }
                    }
                }
            }
        }

        [FactorySetter]
        private void SetBehaviourComponentFactory()
        {
            Debug.Log("Setting BehaviourComponentFactory");
            // Replaces the global factory, so the setter that runs last wins.
            BehaviourComponentFactory.Instance = new VuforiaBehaviourComponentFactory();
        }
    }
}
