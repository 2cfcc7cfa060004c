using System.Collections.Generic;
using GarreBex.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The library's UI widgets on an overlay canvas, clicked and typed into through the event system.</summary>
    public class UIWidgetsTests : EngineTest
    {
        [Fact]
        public void DiscontinuousLineDrawsDashesOfItsLengthSeparatedByItsSpace()
        {
            var image = NewUI<Image>("line", NewCanvas().transform, 250, 4);
            image.gameObject.AddComponent<DiscontinuousLine>();
            EngineHost.Frame();
            var texture = image.sprite.texture;
            var dashes = new List<int>();
            for (int x = 0, run = 0; x <= texture.width; x++)
            {
                if (x < texture.width && texture.GetPixel(x, 0).a > 0) { run++; continue; }
                if (run > 0) dashes.Add(run);
                run = 0;
            }
            Assert.Equal(new[] { 100, 100, 40 }, dashes);
        }

        [Fact]
        public void ClockHandsTurnOnceAMinuteAnHourAndTwelveHours()
        {
            var center = NewUI<RectTransform>("center", NewCanvas().transform);
            var hands = new Dictionary<TimeType, Transform>();
            foreach (var type in new[] { TimeType.Sec, TimeType.Minute, TimeType.Hour })
                hands[type] = NewUI<RectTransform>(type.ToString(), center);
            float longest = Time.maximumDeltaTime;
            Time.maximumDeltaTime = 90;
            try { EngineHost.Frame(90); }
            finally { Time.maximumDeltaTime = longest; }
            foreach (var hand in hands) UGUIUtility.ClockUI(hand.Value, center, hand.Key);
            Assert.Equal(180f, hands[TimeType.Sec].eulerAngles.z, 1);
            Assert.Equal(360f - 9f, hands[TimeType.Minute].eulerAngles.z, 1);
            Assert.Equal(360f - 0.75f, hands[TimeType.Hour].eulerAngles.z, 1);
        }
    }
}
