/*
 * Checks how KigaAnimationState turns KigaState's number into what the object shows. Each test
 * builds an object with a sprite renderer, three 2D colliders, a KigaState and a
 * KigaAnimationState, then adds frames. It then sets the clock and the state and sends Update as
 * the engine would each frame. Afterwards it reads the sprite, the scale, the collider flags, the
 * active flag or findNextTexture.
 */
using UnityEngine;
using Xunit;

// Time.time is shared, so these run in one class, one at a time.
public class AnimationStateTests {
  /// <summary>
  /// Shared by all tests, so Assert.Same can compare against this exact texture.
  /// </summary>
  static readonly Texture2D OpenTexture = new Texture2D { name = "open" };
  static readonly Sprite Open = new Sprite { name = "open", texture = OpenTexture };

  GameObject thing = new GameObject("thing");
  KigaState state;
  KigaAnimationState animation;

  /// <summary>
  /// xUnit builds a new instance for each test, so each test gets a fresh object. The static clock
  /// has to be reset here by hand.
  /// </summary>
  public AnimationStateTests() {
    Time.time = 0;
    thing.AddComponent<SpriteRenderer>().sprite = new Sprite { name = "own", texture = new Texture2D { name = "own" } };
    thing.AddComponent<BoxCollider2D>();
    thing.AddComponent<PolygonCollider2D>();
    thing.AddComponent<CircleCollider2D>();
    state = thing.AddComponent<KigaState>();
    animation = thing.AddComponent<KigaAnimationState>();
  }

  /// <summary>
  /// Frames are appended in call order, and that order decides which frame wins when ranges
  /// overlap. NOT_CHANGE is the default so that collider flags are left alone unless a test asks.
  /// </summary>
  KigaAnimationStateElement Frame(int from, int to, Sprite sprite, KigaColidorState colidor = KigaColidorState.NOT_CHANGE) {
    var frame = new KigaAnimationStateElement { myStateFrom = from, myStateTo = to, sprite = sprite, colidor2d = colidor };
    animation.frames.Add(frame);
    return frame;
  }

  // Moves the clock on, sets the state and sends Update, as the engine does each frame.
  void Step(float time, int newState) {
    Time.time = time;
    state.state = newState;
    thing.SendMessage("Update");
  }

  string SpriteName { get { return thing.GetComponent<SpriteRenderer>().sprite?.name; } }

  [Fact]
  public void StartAndUpdateShowTheStatesFrame() {
    // Start records the "own" sprite, so that the state 0 frame can bring it back at time 2.
    Frame(0, 0, null).selfSprite = true;
    Frame(1, 2, Open).scale = 2;
    thing.SendMessage("Start");
    Step(1, 1);
    Assert.Equal(("open", 2f), (SpriteName, thing.GetComponent<Transform>().localScale.x));
    Step(2, 0);
    Assert.Equal("own", SpriteName);
    Assert.Same(OpenTexture, animation.findNextTexture(2));
  }

  [Fact]
  public void FrameWaitsItsTimeAndScaleZeroGivesTheFirstScale() {
    // Set before the first Update so that 3 is the first scale that a scale of 0 returns to.
    thing.GetComponent<Transform>().localScale = new Vector3(3, 3, 3);
    KigaAnimationStateElement frame = Frame(1, 1, Open);
    frame.waitTime = 2;
    frame.scale = 2;
    Frame(2, 2, null);
    Step(10, 1);
    // State 1 was first seen at time 10. At 11.9 only 1.9 seconds have passed, short of waitTime
    // 2, so nothing has changed yet; at 12 the frame applies.
    Step(11.9f, 1);
    Assert.Equal(("own", 3f), (SpriteName, thing.GetComponent<Transform>().localScale.x));
    Step(12, 1);
    Assert.Equal(("open", 2f), (SpriteName, thing.GetComponent<Transform>().localScale.x));
    // Frame 2 has waitTime 0 and scale 0, so it applies at once, with a null sprite and the first
    // scale of 3.
    Step(12, 2);
    Assert.Equal((null, 3f), (SpriteName, thing.GetComponent<Transform>().localScale.y));
  }

  /// <summary>
  /// Rows are colidor, hasSprite, enabledBefore, enabledAfter. NO and YES force the flag,
  /// NOT_CHANGE keeps the earlier value, and BASE_ON_SPRITE enables only when the frame has a
  /// sprite.
  /// </summary>
  [Theory]
  [InlineData(KigaColidorState.NO, true, true, false)]
  [InlineData(KigaColidorState.YES, true, false, true)]
  [InlineData(KigaColidorState.NOT_CHANGE, true, false, false)]
  [InlineData(KigaColidorState.NOT_CHANGE, true, true, true)]
  [InlineData(KigaColidorState.BASE_ON_SPRITE, true, false, true)]
  [InlineData(KigaColidorState.BASE_ON_SPRITE, false, true, false)]
  public void CollidersFollowTheFrame(KigaColidorState colidor, bool hasSprite, bool enabledBefore, bool enabledAfter) {
    Frame(1, 1, hasSprite ? Open : null, colidor);
    // All three collider types are expected to follow the frame together.
    Behaviour[] colliders = { thing.GetComponent<BoxCollider2D>(), thing.GetComponent<PolygonCollider2D>(), thing.GetComponent<CircleCollider2D>() };
    foreach (Behaviour collider in colliders)
      collider.enabled = enabledBefore;
    Step(0, 1);
    foreach (Behaviour collider in colliders)
      Assert.Equal(enabledAfter, collider.enabled);
  }

  [Fact]
  public void DeactivatesOnASpriteNamedLikeTheTexture() {
    animation.deactivateWhenTexture = new Texture2D { name = "other" };
    Step(0, 0);
    Assert.True(thing.activeSelf);
    // A new texture that only shares the name "own" still deactivates the object, so the match is
    // by name and not by reference.
    animation.deactivateWhenTexture = new Texture2D { name = "own" };
    Step(0, 0);
    Assert.False(thing.activeSelf);
  }

  [Fact]
  public void NextTextureTakesTheFirstMatchingFrame() {
    Frame(0, 3, null);
    Frame(2, 5, Open);
    // State 2 lies in both ranges. The first added frame wins, and its null sprite gives null;
    // state 6 lies in neither range.
    Assert.Null(animation.findNextTexture(2));
    Assert.Same(OpenTexture, animation.findNextTexture(4));
    Assert.Null(animation.findNextTexture(6));
  }
}
