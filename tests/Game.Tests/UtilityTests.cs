/*
 * Exercises utility components and helpers one at a time, outside the turn flow. Tests that need a
 * scene start from Play.Empty, create the component on a new GameObject and step frames with
 * Host.Frame or Host.Run. The heap, grid, list and random helpers are called directly with no
 * scene at all.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Animations;
using Battle.Events;
using DentedPixel;
using Events.Player;
using Extensions;
using UnityEngine;
using UnityEngine.UI;
using Utils;
using Utils.Inspector;
using View;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    /// <summary>
    /// The public calls that nothing in the game calls yet.
    /// </summary>
    public class UtilityTests
    {
        [Fact]
        public void EventBusDeliversByStaticTypeUntilUnsubscribedOrDestroyed()
        {
            Play.Empty();
            var bus = new GameObject("Bus").AddComponent<EventBus>();
            var got = new List<int>();
            Action<PlayerEvent> onPlayer = e => got.Add(e.PlayerId);
            bus.Subscribe(onPlayer);
            bus.Publish(new PlayerEvent(1));
            // Delivery follows the type parameter of Publish, not the runtime type: published as
            // object, PlayerEvent(2) reaches no PlayerEvent handler.
            bus.Publish<object>(new PlayerEvent(2));
            bus.Unsubscribe(onPlayer);
            bus.Publish(new PlayerEvent(3));
            bus.Subscribe(onPlayer);
            // The handler is subscribed again before the bus is destroyed. Event 4 is still not
            // delivered, and after one frame EventBus.Instance compares equal to null.
            Object.Destroy(bus.gameObject);
            Host.Frame(0.1f);
            bus.Publish(new PlayerEvent(4));
            Assert.Equal(new[] { 1 }, got);
            Assert.True(EventBus.Instance == null);
        }

        [Fact]
        public void TextTemplatesReplaceKnownKeysAndDropUnknownOnes()
        {
            Play.Empty();
            var templates = new GameObject("Templates").AddComponent<TextTemplateManager>();
            templates.tokens.Add(new TextTemplateManager.TextToken { token = "a", replace = "1" });
            templates.tokens.Add(new TextTemplateManager.TextToken { token = "b", replace = "2" });
            Host.Frame(0.1f);
            // Known keys are replaced by their text and the unknown {c} is removed entirely, so
            // the trailing ", " is left behind.
            Assert.Equal("1 and 2, ", templates.GetModifiedString("{a} and {b}, {c}"));
        }

        [Fact]
        public void MinHeapHandsOutTheCheapestCellFirst()
        {
            var heap = new MinHeap();
            foreach (var cost in new[] { 5, 1, 4, 2, 3 })
                heap.Enqueue(new Vector2Int(cost, 0), cost);
            // Each cell's x equals its cost, so dequeuing five times gives the costs in rising
            // order. A sixth Dequeue on the empty heap throws ArgumentOutOfRangeException.
            var order = Enumerable.Range(0, 5).Select(_ => heap.Dequeue().x).ToList();
            Assert.Equal(new[] { 1, 2, 3, 4, 5 }, order);
            Assert.Throws<ArgumentOutOfRangeException>(() => heap.Dequeue());
        }

        [Fact]
        public void IntGridKeepsTheBottomRowLastAndReadsOutsideAsZero()
        {
            var grid = new IntGrid();
            grid.Init(4, 3);
            grid.Set(1, 0, 7);
            // Init(4, 3) makes 12 cells, 4 per row. Rows are stored from the top, so (1, 0) sits
            // at (3 − 1 − 0) × 4 + 1 = 9.
            Assert.Equal((7, 7), (grid.data[9], grid.Get(1, 0)));
            Assert.Equal(0, grid.Get(9, 9));
            Assert.Throws<ArgumentOutOfRangeException>(() => grid.Set(9, 9, 1));
            grid.Clear();
            // Clear keeps all 12 cells at value 0, and IsEmpty still reports false.
            Assert.Equal((12, 0, false), (grid.Count(), grid.Sum(), grid.IsEmpty()));
        }

        [Fact]
        public void ListExtensionsTellEmptyAndPickReproducibly()
        {
            Assert.True(((List<int>)null).IsEmpty() && new List<int>().IsEmpty());
            Assert.Throws<InvalidOperationException>(() => new List<int>().GetRandom());
            var list = new List<int> { 1, 2, 3, 4, 5 };
            // Two Random instances with the same seed pick the same element. GetRandom without a
            // Random still returns a member of the list.
            Assert.Equal(list.GetRandom(new System.Random(7)), list.GetRandom(new System.Random(7)));
            Assert.Contains(list.GetRandom(), list);
        }

        [Fact]
        public void SnapToParentStretchesOrCentresAndKeepsTheScale()
        {
            Play.Empty();
            var parent = new GameObject("Parent", typeof(RectTransform));
            RectTransform Child()
            {
                var rect = (RectTransform)new GameObject("Child", typeof(RectTransform)).transform;
                (rect.sizeDelta, rect.localScale, rect.offsetMin, rect.anchoredPosition) = (new Vector2(30f, 20f), new Vector3(2f, 2f, 1f), Vector2.one, Vector2.one);
                return rect;
            }

            var stretched = Child();
            stretched.SnapToParent(parent.transform);
            Assert.Same(parent.transform, stretched.parent);
            // Without saveSize, the child is stretched over the parent with anchors 0 to 1 and
            // zero offsets, but its 2×2 scale is kept.
            Assert.True(stretched.anchorMin == Vector2.zero && stretched.anchorMax == Vector2.one && stretched.offsetMin == Vector2.zero);
            Assert.True(stretched.localScale == new Vector3(2f, 2f, 1f));

            var centred = Child();
            centred.SnapToParent(parent.transform, saveSize: true);
            Assert.True(centred.anchorMin == new Vector2(0.5f, 0.5f) && centred.anchoredPosition == Vector2.zero && centred.sizeDelta == new Vector2(30f, 20f));
        }

        [Fact]
        public void RandBoolFollowsItsChance()
        {
            Assert.False(Rand.Bool(0f));
            Assert.True(Rand.Bool(1f));
        }

        [Fact]
        public void LeanPoolReusesFreeItemsThenTheOldest()
        {
            Play.Empty();
            var pool = new LeanPool();
            var items = pool.init(Host.Prefab("Item"), 2);
            Assert.All(items, i => Assert.False(i.activeSelf));
            var first = pool.retrieve();
            var second = pool.retrieve();
            Assert.NotSame(first, second);
            // Both items are out, so the third retrieve hands back the oldest one, first, rather
            // than making a new item.
            Assert.Same(first, pool.retrieve());
            pool.giveup(second);
            Assert.False(second.activeSelf);
            // A given-up item is deactivated and comes back before any item still out.
            Assert.Same(second, pool.retrieve());
        }

        [Fact]
        public void ImageSpriteWatcherLogsEachSwapOnce()
        {
            Play.Empty();
            var portrait = new GameObject("Portrait");
            var image = portrait.AddComponent<Image>();
            image.sprite = new Sprite("Old");
            portrait.AddComponent<ImageSpriteWatcher>();
            var output = new StringWriter();
            var console = Console.Out;
            Console.SetOut(output);
            try
            {
                // This frame runs before the swap so that the starting sprite is recorded. The
                // extra frame afterwards shows that one change is logged only once.
                Host.Frame(0.1f);
                image.sprite = new Sprite("New");
                Host.Frame(0.1f);
                Host.Frame(0.1f);
            }
            finally
            {
                // Console output is restored even if a frame throws, so later tests don't write
                // into this StringWriter.
                Console.SetOut(console);
            }

            // Splitting on the marker and skipping the text before it counts its occurrences,
            // which must be exactly one. That one message names both the old and the new sprite.
            Assert.Single(output.ToString().Split("SPRITE CHANGED").Skip(1));
            Assert.Contains("Old: Old", output.ToString());
            Assert.Contains("New: New", output.ToString());
        }

        [Fact]
        public void LeanTweenIdKeeperPausesResumesAndCancelsItsTweens()
        {
            Play.Empty();
            var counter = new GameObject("Counter");
            var keeper = counter.AddComponent<LeanTweenIdKeeper>();
            float value = 0f;
            bool done = false;
            keeper.Add(LeanTween.value(counter, 0f, 1f, 1f).setOnUpdate(v => value = v).setOnComplete(() => done = true));
            // While paused for 2 s, the tween reports no progress. After resuming, 0.5 s of its 1
            // s run gives a value near 0.5.
            keeper.Pause();
            Host.Run(2f);
            Assert.Equal(0f, value);
            keeper.Resume();
            Host.Run(0.5f);
            Assert.InRange(value, 0.4f, 0.6f);
            // After Cancel, another full second passes without the completion callback ever
            // running.
            keeper.Cancel();
            Host.Run(1f);
            Assert.False(done);
        }
    }
}
