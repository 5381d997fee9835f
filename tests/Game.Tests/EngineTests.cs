using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The project's scripts on the engine stand-in's lifecycle: Awake at activation, Start, Update, Invoke, coroutines
    // started by name with WaitForSeconds, and Destroy at the end of the frame.
    [Collection("EngineLoop")]
    public class EngineTests
    {
        const float Frame = 1f / 30f;

        [Fact]
        public void FixedUpdateLimitBehaviour_RegistersAtAwakeOnActivation_AndLeavesWhenDestroyedAtFrameEnd()
        {
            GameObject parent = new GameObject("parent");
            parent.SetActive(false);
            GameObject go = new GameObject("limited");
            go.transform.parent = parent.transform;
            FixedUpdateLimitBehaviour b = go.AddComponent<FixedUpdateLimitBehaviour>();
            Assert.Equal(0, b.MonoObjID);               // no Awake while the parent is inactive

            parent.SetActive(true);
            Assert.True(b.MonoObjID > 0);               // Awake registered it with BehaviourMgr
            Assert.False(b.MarkRemoved);

            Object.Destroy(parent);
            Assert.False(b.MarkRemoved);                // Destroy waits for the end of the frame
            EngineLoop.Step(Frame);
            Assert.True(b.MarkRemoved);                 // OnDestroy took it out
            Assert.True(go == null);
        }

        [Fact]
        public void LoadingNotify_HidesAtAwake_SpinsWhileShown_AndTimesOutByInvoke()
        {
            GameObject go = new GameObject("LoadingNotify");
            GameObject circle = new GameObject("circle");
            circle.transform.parent = go.transform;
            GameObject cam = new GameObject("cam");
            GameObject exit = new GameObject("exit");
            exit.SetActive(false);
            go.SetActive(false);
            LoadingNotify n = go.AddComponent<LoadingNotify>();
            n.m_circle = circle;
            n.m_viewCamera = cam;
            n.m_popExit = exit;
            go.SetActive(true);
            Assert.Same(n, LoadingNotify.Instance);
            Assert.False(go.activeSelf);                // Awake hid it

            n.Show(true);
            EngineLoop.Run(9.5f, Frame);
            Assert.True(go.activeSelf);
            Assert.False(exit.activeSelf);
            Assert.NotEqual(0f, Quaternion.Angle(Quaternion.identity, circle.transform.localRotation));   // Update turned it

            EngineLoop.Run(1f, Frame);                  // OverTime, 10 s after Show
            Assert.False(go.activeSelf);
            Assert.False(cam.activeSelf);
            Assert.True(exit.activeSelf);
            Object.Destroy(go);
            Object.Destroy(cam);
            Object.Destroy(exit);
            EngineLoop.Step(Frame);
        }

        [Fact]
        public void FadeBlackScreen_StartsHidden_AndItsCoroutineHidesItAgainAfterTwoWaits()
        {
            GameObject cam = new GameObject("cam");
            GameObject go = new GameObject("FadeBlackScreen");
            GameObject sprite = new GameObject("sprite");
            sprite.transform.parent = go.transform;
            sprite.AddComponent<UISprite>();
            FadeBlackScreen f = go.AddComponent<FadeBlackScreen>();
            f.m_viewCamera = cam;
            Assert.True(go.activeSelf);
            EngineLoop.Step(Frame);                     // Start: registers and hides
            Assert.Same(f, FadeBlackScreen.Instance);
            Assert.False(go.activeSelf);

            f.Show();
            Assert.True(go.activeSelf);
            EngineLoop.Run(0.5f, Frame);                // between the 0.3 s and the 0.6 s wait
            Assert.True(go.activeSelf);
            Assert.True(cam.activeSelf);
            EngineLoop.Run(0.2f, Frame);
            Assert.False(go.activeSelf);
            Assert.False(cam.activeSelf);
            Object.Destroy(go);
            Object.Destroy(cam);
            EngineLoop.Step(Frame);
        }
    }
}
