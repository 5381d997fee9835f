using PNet;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The game's own singletons as the project's code uses them: uiAttachment taking the player into a battle and
    // timing out network requests, NotifyScreen's queue of notices, the battle event relay, DataSaver's lookups.
    [Collection("EngineLoop")]
    public class GameTests
    {
        const float Frame = 1f / 30f;

        static uiAttachment Attachment()
        {
            // The existing instance is reused, because a second uiAttachment destroys itself at
            // once, as the test below shows.
            if (uiAttachment.Instance == null)
            {
                new GameObject("uiAttachment").AddComponent<uiAttachment>();
            }
            return uiAttachment.Instance;
        }

        [Fact]
        public void PreStartGame_LoadsTheLoadingScene_ForALocalBattleFromTheMainScreen()
        {
            uiAttachment attachment = Attachment();
            // Both flags are cleared first so the asserts prove PreStartGame set them.
            NetEventManager.Instance.IsLocal = false;
            GameController.Instance.IsLoadFromMainUI = false;

            attachment.PreStartGame(true);
            // The level load only takes effect on the next frame.
            EngineLoop.Step(Frame);

            Assert.Equal(uiAttachment.LOADING_LEVEL, Application.loadedLevel);
            Assert.True(NetEventManager.Instance.IsLocal);
            Assert.True(GameController.Instance.IsLoadFromMainUI);   // LoadingScene.Start takes the way into battle
            Assert.True(uiAttachment.InBattleSceneProcess);
            Assert.Same(attachment, uiAttachment.Instance);           // kept across the level load
        }

        // Each scene brings its own copy of the app's object: the copy goes at once (no OnLevelWasLoaded or Update of its
        // own), the kept one stays.
        [Fact]
        public void uiAttachment_ALevelsOwnCopy_GoesAtOnce_TheKeptOneStays()
        {
            uiAttachment attachment = Attachment();
            GameObject copy = new GameObject("uiAttachment");
            copy.AddComponent<uiAttachment>();
            // Unity's == null is true for a destroyed object, so this shows the copy is already
            // gone.
            Assert.True(copy == null);
            Assert.Same(attachment, uiAttachment.Instance);
        }

        [Fact]
        public void PNetTimeOut_CallsBackAfterItsTime_UnlessShutDownFirst()
        {
            uiAttachment attachment = Attachment();
            int timedOut = 0;
            attachment.StartPNetTimeOut(id => timedOut = id, 1f, 88888);
            attachment.StartPNetTimeOut(id => timedOut = id, 1f, 88889);
            // Only 88889 is shut down, so only 88888 may call back.
            attachment.ShutDownPNetTimeOut(88889);

            // At 0.9 s the 1 s timeout has not passed. 0.3 s more brings it to 1.2 s.
            EngineLoop.Run(0.9f, Frame);
            Assert.Equal(0, timedOut);
            EngineLoop.Run(0.3f, Frame);
            Assert.Equal(88888, timedOut);
        }

        [Fact]
        public void NotifyScreen_ShowsQueuedMessagesOneAfterAnother_ThenHides()
        {
            GameObject go = new GameObject("NotifyScreen");
            // The object stays inactive until the label and camera are in place, so the screen's
            // start-up finds them.
            go.SetActive(false);
            GameObject labelObject = new GameObject("Label");
            labelObject.transform.parent = go.transform;
            TotemUILabel label = labelObject.AddComponent<TotemUILabel>();
            GameObject camera = new GameObject("PopCamera");
            NotifyScreen screen = go.AddComponent<NotifyScreen>();
            screen.viewCamera = camera;
            go.SetActive(true);
            Assert.Same(screen, NotifyScreen.Instance);
            Assert.False(camera.activeSelf);

            screen.ShowMessage("first");
            screen.ShowMessage("second");
            EngineLoop.Step(Frame);
            Assert.Contains("first", ((UILabel)label).text);
            Assert.True(camera.activeSelf);

            // Each notice stays for m_fShowTime before the next one replaces it.
            EngineLoop.Run(screen.m_fShowTime, Frame);
            Assert.Contains("second", ((UILabel)label).text);
            Assert.True(camera.activeSelf);

            EngineLoop.Run(screen.m_fShowTime, Frame);
            Assert.False(camera.activeSelf);
            // Destroy only takes effect at the end of a frame, so one step clears these before the
            // next test.
            Object.Destroy(go);
            Object.Destroy(camera);
            EngineLoop.Step(Frame);
        }

        [Fact]
        public void LocalBattle_AppliesItsOwnLoadStepEvent_OnTheNextFrame()
        {
            NetEventManager.Instance.IsLocal = true;
            NetEventManager.Instance.ResetNetEvent();
            NetEventLoadStep step = (NetEventLoadStep)NetEvent.CreateNetEvent(40013);   // NetEventIDs.ID_LOADSTEP, as LoadingScene sends it
            step.sendSeat = 1;
            step.m_fLoadStep = 0.5f;

            NetEventManager.Instance.SendNetEvent(step);
            // A local event is applied on the next frame, not when it is sent.
            Assert.Equal(0f, NetEventManager.Instance.getPlayerLoadStepBySeat(1));
            EngineLoop.Step(Frame);
            Assert.Equal(0.5f, NetEventManager.Instance.getPlayerLoadStepBySeat(1));
            Assert.Equal(0f, NetEventManager.Instance.getPlayerLoadStepBySeat(0));
        }

        [Fact]
        public void DataSaver_FindsTheLocalPlayersSoldierAttributes_ByUserSoldierId()
        {
            SoldierAttribute attribute = new SoldierAttribute();
            GameController.Instance.LocalPlayer.SetSoldierAttribute(4711, attribute);

            Assert.Same(attribute, DataSaver.GetSoldierAttribute(4711));
            Assert.Null(DataSaver.GetSoldierAttribute(4712));
            // Removed so later tests don't find soldier 4711.
            GameController.Instance.LocalPlayer.RemoveSoldierAttribute(4711);
        }
    }
}
