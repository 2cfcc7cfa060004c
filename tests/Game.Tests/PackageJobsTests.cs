/*
 * Drives components from the game's code through single engine frames and short runs of simulated
 * time, then checks their visible results. The tests cover a bezier line drawn between two
 * anchors, a snow image effect's material and camera flags, train doors that close before the
 * train moves, and a story-end book that flips pages while a year label plays out. Each test
 * builds its objects by hand, using EngineHost.SetField to fill private fields directly.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Vectrosity;
using Xunit;

namespace Game.Tests
{
    /// <summary>Jobs that run through the store-package stand-ins and the array helpers, from the game's own code.</summary>
    public class PackageJobsTests : EngineTest
    {
        [Fact]
        public void BezierLineRunsThroughItsEndsAndBendsTowardTheControls()
        {
            NewMainCamera();
            var canvas = NewCanvas();
            var draw = new GameObject("Line").AddComponent<DrawLine>();
            draw.anchorPoint = EngineHost.BuildAsset(() => new GameObject("Anchor", typeof(RectTransform), typeof(LineControlPoint)));
            draw.canvas = canvas.transform;
            draw.newLineOnAwake = true;
            EngineHost.RunFor(0.1f);
            var points = ((VectorLine)EngineHost.GetField(draw, "line")).drawnPoints;
            // There are 61 drawn points: index 0 and 60 are the ends, 30 is the midpoint and 15
            // lies a quarter along.
            Assert.Equal(61, points.Length);
            // The expected ends sit at a quarter and three quarters of the screen on each axis; on
            // an 800x600 screen that is (200,150) and (600,450).
            Vector2 start = new Vector2(Screen.width * 0.25f, Screen.height * 0.25f), end = new Vector2(Screen.width * 0.75f, Screen.height * 0.75f);
            Assert.True(Vector2.Distance(start, points[0]) < 0.01f);
            Assert.True(Vector2.Distance(end, points[60]) < 0.01f);
            // The controls sit on either side of the chord: an S-curve, off the chord at a quarter of its length.
            Vector2 chord = (end - start).normalized, quarter = points[15] - start;
            // The 2D cross product of the unit chord and the quarter point's offset from start is
            // that point's signed distance from the chord line, so a value above 5 means the curve
            // leaves the chord by more than 5 pixels.
            Assert.True(Mathf.Abs(chord.x * quarter.y - chord.y * quarter.x) > 5f);
            // Point 30 must land on the chord's midpoint, where the S-curve crosses it.
            Assert.True(Vector2.Distance((start + end) / 2, points[30]) < 0.01f);
            draw.DestroyLine();
            // DestroyLine must also set the private line field back to null.
            Assert.Null(EngineHost.GetField(draw, "line"));
        }

        [Fact]
        public void SnowEffectFeedsItsMaterialEachFrameAndTurnsOffWithoutAShader()
        {
            var cam = NewMainCamera();
            var snow = cam.gameObject.AddComponent<SnowImageEffectScript_Simple>();
            snow.shader = Shader.Register("Custom/SnowCover");
            snow.snowScale = 3f;
            // One frame lets the effect copy snowScale into the material's _SnowScale and turn on
            // depth-normals on its camera.
            EngineHost.Frame();
            Assert.Equal(3f, snow.material.GetFloat("_SnowScale"));
            Assert.True((cam.depthTextureMode & DepthTextureMode.DepthNormals) != 0);
            // A second effect has no shader assigned and sits on a camera of its own; after one
            // frame it must have disabled itself.
            var bare = new GameObject("Other Camera", typeof(Camera)).AddComponent<SnowImageEffectScript_Simple>();
            EngineHost.Frame();
            Assert.False(bare.enabled);
        }

        [Fact]
        public void DepartingTrainClosesEveryDoorThenMoves()
        {
            var train = new GameObject("Train");
            // There are three doors. Each starts at z=0 with its open marker one unit ahead at
            // z=1, and defaultOpen makes the first frame move it there.
            for (int i = 0; i < 3; i++)
            {
                var open = new GameObject("open" + i).transform;
                open.position = new Vector3(i, 0, 1);
                var door = new GameObject("Door" + i);
                door.transform.SetParent(train.transform);
                door.transform.position = new Vector3(i, 0, 0);
                EngineHost.SetField(door.AddComponent<TrainDoor>(), "state_open", open);
                EngineHost.SetField(door.GetComponent<TrainDoor>(), "defaultOpen", true);
            }
            var departure = train.AddComponent<TrainDeparture>();
            EngineHost.SetField(departure, "speed", 0.01f);
            // The start clip is five seconds long: 44100*5 samples at 44100 Hz, one channel.
            EngineHost.SetField(departure, "clip_start", AudioClip.Create("start", 44100 * 5, 1, 44100, false));
            EngineHost.Frame();
            // After one frame the default-open door stands at its open marker, z of 1 to three
            // decimals.
            Assert.Equal(1f, train.transform.Find("Door2").position.z, 3);
            departure.StartMove();
            EngineHost.RunFor(1f);
            // After one second every door is back at local z of about 0, so StartMove closed them
            // all.
            Assert.All(train.GetComponentsInChildren<TrainDoor>(), d => Assert.Equal(0f, d.transform.localPosition.z, 1));
            // A 90° turn about y points the train's local forward along world +x, so the check
            // below tells its own forward motion apart from world z.
            train.transform.rotation = Quaternion.Euler(0, 90, 0);
            var from = train.transform.position;
            EngineHost.RunFor(0.2f);
            var moved = train.transform.position - from;
            Assert.True(moved.x > 0 && Mathf.Abs(moved.z) < 1e-4f, "moved " + moved);
        }

        [Fact]
        public void StoryEndFlipsItsPagesWhileTheYearCountsUp()
        {
            var canvas = NewCanvas();
            var book = new GameObject("Book").AddComponent<AutoFlip>();
            var end = new GameObject("StoryEnd").AddComponent<StoryEnd>();
            var to2003 = NewButton("To2003", canvas.transform);
            var year = NewUI<Text>("Year2003", canvas.transform);
            year.transform.localPosition = new Vector3(0, 300, 0);
            EngineHost.SetField(end, "btn_to2003", to2003);
            EngineHost.SetField(end, "text_year2003", year);
            EngineHost.SetField(end, "autoFlip", book);
            EngineHost.SetField(end, "clip_flip", AudioClip.Create("flip", 4410, 1, 44100, false));
            // The next button shows after 0.1 s, and the 100 s restart delay lies far beyond the
            // few seconds this test runs.
            EngineHost.SetField(end, "time_showNextBtn", 0.1f);
            EngineHost.SetField(end, "time_restartShow", 100f);
            // The black mask covers the screen while it fades out.
            EngineHost.RunFor(1.2f);
            ClickAt(Center((RectTransform)to2003.transform));
            // The year label shrinking to zero scale marks the end of the sequence; by then the
            // book must have flipped 8 pages and the label must show its final year.
            Assert.True(EngineHost.RunUntil(() => year.transform.localScale == Vector3.zero, 3f));
            Assert.Equal(8, book.FlippedPages);
            Assert.Equal("2003", year.text);
        }
    }
}
