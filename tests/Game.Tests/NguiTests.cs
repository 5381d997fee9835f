using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The project's own NGUI subclasses and list, running on the NGUI stand-in and the engine's frame loop.
    [Collection("EngineLoop")]
    public class NguiTests
    {
        /// <summary>
        /// Steps whole 0.05-second frames until the given time is covered, so Frames(0.05f) is one
        /// frame and Frames(0.5f) is ten.
        /// </summary>
        static void Frames(float seconds)
        {
            // The 0.0001 margin stops float drift in t, which can fall just short of the limit,
            // from adding an extra frame.
            for (float t = 0f; t < seconds - 0.0001f; t += 0.05f) EngineLoop.Step(0.05f);
        }

        [Fact]
        public void TotemUILabel_KeepsItsTextAndIgnoresNull()
        {
            GameObject go = new GameObject("label");
            TotemUILabel label = go.AddComponent<TotemUILabel>();
            label.SetText(new TotemString("Hi", "ff0000"));
            Assert.Equal("[ff0000]Hi[-]", label.GetText());
            // A null string must leave the earlier coloured text in place.
            label.SetText((string)null);
            Assert.Equal("[ff0000]Hi[-]", label.GetText());
            label.SetText("plain");
            // Reads the base text directly, to show that a plain string is stored without colour
            // tags.
            Assert.Equal("plain", ((UILabel)label).text);
            Object.Destroy(go);
        }

        [Fact]
        public void SpriteSubclasses_ReportTheirOwnType_AndAFilledBarFollowsTheSlider()
        {
            GameObject go = new GameObject("sprites");
            UISlicedSprite sliced = go.AddComponent<UISlicedSprite>();
            sliced.type = UIBasicSprite.Type.Simple;
            // The sliced subclass keeps reporting Sliced even after Simple is assigned.
            Assert.Equal(UIBasicSprite.Type.Sliced, sliced.type);
            Assert.Equal(UIBasicSprite.Type.Tiled, ((UISprite)go.AddComponent<UITiledSprite>()).type);

            GameObject bar = new GameObject("bar");
            UIFilledSprite fill = bar.AddComponent<UIFilledSprite>();
            UISlider slider = bar.AddComponent<UISlider>();
            // The slider's foreground is the filled sprite's own transform, so 0.25 on the slider
            // shows up as fillAmount 0.25.
            slider.foreground = bar.transform;
            slider.sliderValue = 0.25f;
            Assert.Equal(0.25f, fill.fillAmount, 3);
            Object.Destroy(go);
            Object.Destroy(bar);
        }

        [Fact]
        public void TotemTweenRotation_TurnsAroundThePointOverItsDuration()
        {
            GameObject go = new GameObject("rot");
            go.transform.localPosition = new Vector3(10f, 0f, 0f);
            // Turns 90° about the z axis around the origin over 1 second. Halfway through, the
            // point (10, 0) has turned 45° and sits near (7.07, 7.07). At the end it reaches (0,
            // 10).
            TotemTweenRotation tween = TotemTweenRotation.Begin(go, 1f, Quaternion.Euler(0f, 0f, 90f), Vector3.zero, Vector3.forward);

            Frames(0.5f);
            Assert.True(tween.enabled);
            Assert.InRange(go.transform.localPosition.x, 6.9f, 7.2f);
            Assert.InRange(go.transform.localPosition.y, 6.9f, 7.2f);

            Frames(0.6f);
            Assert.False(tween.enabled);
            Assert.InRange(go.transform.localPosition.x, -0.01f, 0.01f);
            Assert.InRange(go.transform.localPosition.y, 9.99f, 10.01f);
            Assert.InRange(go.transform.localEulerAngles.z, 89.9f, 90.1f);
            Object.Destroy(go);
        }

        [Fact]
        public void PanelRangeTween_BlendsTheRangeAndRelaysTheTable()
        {
            GameObject go = new GameObject("panel");
            go.AddComponent<UIScrollView>();
            GameObject tableGo = new GameObject("table");
            tableGo.transform.parent = go.transform;
            UITable table = tableGo.AddComponent<UITable>();
            table.columns = 1;
            // The object named "b" is created first, so alphabetic sorting has to swap the two
            // rows.
            GameObject a = new GameObject("b");
            a.transform.parent = tableGo.transform;
            a.AddComponent<UIWidget>().height = 40;
            GameObject b = new GameObject("a");
            b.transform.parent = tableGo.transform;
            b.AddComponent<UIWidget>().height = 40;
            table.sorting = UITable.Sorting.Alphabetic;

            // The range goes from 1 to 0.5 over 1 second, so halfway through it is 0.75. Begin
            // also adds the UIPanel that the panel needs.
            PanelRangeTween tween = PanelRangeTween.Begin(go, 1f, 0.5f);
            Assert.NotNull(go.GetComponent<UIPanel>());
            tween.updateTable = true;
            Frames(0.5f);
            Assert.InRange(tween.Range, 0.74f, 0.76f);
            Assert.False(table.repositionNow);
            // Row "a" comes first and is centred at -20 in its 40-high slot. Row "b" follows at
            // -60.
            Assert.Equal(-20f, b.transform.localPosition.y, 3);
            Assert.Equal(-60f, a.transform.localPosition.y, 3);

            Frames(0.6f);
            Assert.False(tween.enabled);
            Assert.Equal(0.5f, tween.Range, 3);
            Object.Destroy(go);
        }

        [Fact]
        public void ListManager_FillsTheRowsInViewAndRebuildsWhenEnabledAgain()
        {
            GameObject go = new GameObject("ItemList");
            // The object stays inactive while it is being set up, so the list is first enabled
            // only after the clip region and fill callback exist.
            go.SetActive(false);
            UIPanel panel = go.AddComponent<UIPanel>();
            panel.clipping = UIPanel.Clipping.SoftClip;
            panel.baseClipRegion = new Vector4(0f, 0f, 400f, 250f);
            // ItemDemo is the template row. After a refresh it is hidden and its copies are
            // renamed by the callback.
            new GameObject("ItemDemo").transform.parent = go.transform;
            ListManager list = go.AddComponent<ListManager>();
            List<int> filled = new List<int>();
            list.SetResetItemDataFuc((item, index) => { filled.Add(index); item.name = "row" + index; });
            go.SetActive(true);

            list.ListCount = 10;
            list.RefreshData(10);
            Frames(0.05f);
            // With a clip region 250 high, rows 0 to 3 are filled.
            Assert.Equal(new[] { 0, 1, 2, 3 }, filled.ToArray());
            Assert.False(go.transform.Find("ItemDemo").gameObject.activeSelf);
            Assert.True(go.transform.Find("row3").gameObject.activeSelf);

            filled.Clear();
            // Moving the clip 250 down brings rows 2 to 5 into view, and only those rows are
            // filled again.
            panel.clipOffset = new Vector2(0f, -250f);
            Frames(0.05f);
            Assert.Equal(new[] { 2, 3, 4, 5 }, filled.ToArray());

            // A refresh while the list is off is dropped; enabling it again rebuilds with ListCount.
            go.SetActive(false);
            list.RefreshData(2);
            list.ListCount = 2;
            filled.Clear();
            go.SetActive(true);
            Frames(0.05f);
            Assert.Equal(new[] { 0, 1 }, filled.ToArray());
            Object.Destroy(go);
        }
    }
}
