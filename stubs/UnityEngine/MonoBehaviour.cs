// Stands in for UnityEngine.MonoBehaviour (Unity 4): base of the project's scripts; coroutines, Invoke, and the messages
// (Awake, Start, Update...) that the engine loop (EngineLoop) finds on the script by name.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Forwards coroutines and Invoke calls to EngineLoop. A coroutine started by name is looked up
    /// by reflection and must return IEnumerator, and the value is passed only when that method
    /// takes one parameter.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool m_started;
        public bool useGUILayout { get; set; }

        public static void print(object message) { Debug.Log(message); }

        // ---- coroutines
        public Coroutine StartCoroutine(IEnumerator routine) { return StartCoroutine_Auto(routine); }
        public Coroutine StartCoroutine_Auto(IEnumerator routine)
        {
            if (routine == null) return null;
            return EngineLoop.StartCoroutine(this, routine, null);
        }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = EngineLoop.FindMethod(GetType(), methodName, value != null);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            IEnumerator routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new object[] { value } : null);
            return EngineLoop.StartCoroutine(this, routine, methodName);
        }
        public void StopCoroutine(string methodName) { EngineLoop.StopCoroutines(this, methodName, null); }
        public void StopCoroutine(IEnumerator routine) { EngineLoop.StopCoroutines(this, null, routine); }
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.m_done = true; }
        public void StopAllCoroutines() { EngineLoop.StopCoroutines(this, null, null); }

        // ---- Invoke
        public void Invoke(string methodName, float time) { EngineLoop.AddInvoke(this, methodName, time, -1f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { EngineLoop.AddInvoke(this, methodName, time, repeatRate); }
        public void CancelInvoke() { EngineLoop.CancelInvoke(this, null); }
        public void CancelInvoke(string methodName) { EngineLoop.CancelInvoke(this, methodName); }
        public bool IsInvoking() { return EngineLoop.IsInvoking(this, null); }
        public bool IsInvoking(string methodName) { return EngineLoop.IsInvoking(this, methodName); }
    }
}
