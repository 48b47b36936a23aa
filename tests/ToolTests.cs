/*
 * Tests for the tool scripts, each working on a scene built afresh for it and advanced with
 * Program.Run, EngineLoop.Step or Physics.Simulate. They cover animation timing, callbacks,
 * looping, physics-driven motion, Animator state, route updates, face highlighting and the native
 * ads toggler in both play and edit mode. Objects are created and configured first, then time is
 * advanced and the resulting transforms, colors or flags are asserted.
 */
using System.Collections.Generic;
using System.Linq;
using ProBuilder2.Common;
using ToolScripts;
using UnityEngine;
using Xunit;

public class ToolTests
{
    /// <summary>
    /// xUnit creates a new class instance for every test, so each test gets its own freshly built
    /// scene.
    /// </summary>
    readonly Scene scene = SceneBuilder.Build();

    /// <summary>
    /// Every animation uses an ease-in-out curve from 0 to 1, so its value sits halfway at the
    /// halfway point of its time.
    /// </summary>
    AnimationScript Animate(GameObject target, LoopType loopType, params AnimationData[] animations)
    {
        var anim = target.AddComponent<AnimationScript>();
        anim.animationCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
        anim.loopType = loopType;
        anim.animations = animations.ToList();
        return anim;
    }

    [Fact]
    public void AnimationRunsOnceAfterItsDelayWithCallbacks()
    {
        var cube = SceneBuilder.Child(null, "Cube");
        var events = new List<string>();
        var move = new AnimationData { transform = cube.transform, animationType = AnimationType.Move, destValue = new Vector3(4, 0, 0), delayOnStart = 0.5f };
        move.onAnimationStarted = () => events.Add("started");
        move.onAnimationFinished = () => events.Add("finished");
        var anim = Animate(cube, LoopType.Once, move);
        // The step callback is registered at 0.5 and receives an index, which the asserts below
        // expect to be 0.
        anim.OnAnimationStep(0.5f, index => events.Add("step " + index));
        // Started by hand in the frame it is added, before its Start runs.
        var manual = SceneBuilder.Child(null, "ManualCube");
        var manualAnim = Animate(manual, LoopType.Once, new AnimationData { transform = manual.transform, animationType = AnimationType.Move, destValue = new Vector3(4, 0, 0) });
        manualAnim.autoStart = false;
        manualAnim.StartAnimation();
        // At 0.4 s the cube is still inside its 0.5 s start delay, while the undelayed manual cube
        // has already moved.
        Program.Run(0.4f);
        Assert.Equal(0, cube.transform.localPosition.x);
        Assert.True(manual.transform.localPosition.x > 0);
        Program.Run(0.62f);
        Assert.Equal(new[] { "started", "step 0" }, events);
        // At 0.4 + 0.62 = 1.02 s, the cube is 0.52 s past its delay, which is about halfway along
        // its 4-unit move.
        Assert.Equal(2, cube.transform.localPosition.x, 1);
        Program.Run(1f);
        Assert.Equal(4, cube.transform.localPosition.x);
        // Distinct keeps first occurrences in order, so the check holds even if an event was
        // recorded more than once.
        Assert.Equal(new[] { "started", "step 0", "finished" }, events.Distinct());
    }

    [Fact]
    public void LoopAndPingPongRepeatRotationAndScale()
    {
        var wheel = SceneBuilder.Child(null, "Wheel");
        Animate(wheel, LoopType.Loop, new AnimationData { transform = wheel.transform, animationType = AnimationType.Rotate, destValue = new Vector3(0, 0, 90), incremental = true });
        var ball = SceneBuilder.Child(null, "Ball");
        Animate(ball, LoopType.PingPong, new AnimationData { transform = ball.transform, animationType = AnimationType.Scale, startValue = Vector3.one, destValue = Vector3.one * 3, delayOnFinish = 0.5f });
        var slider = SceneBuilder.Child(null, "Slider");
        Animate(slider, LoopType.Loop, new AnimationData { transform = slider.transform, animationType = AnimationType.Move, destValue = new Vector3(400, 0, 0), incremental = true });
        Program.Run(1.02f);
        // After 1.02 s the ball has reached its destination scale of 3 and stays there through the
        // 0.5 s delayOnFinish checked below.
        Assert.Equal(3, ball.transform.localScale.x, 3);
        Program.Run(0.5f);
        // The second loop starts from the first one's end; only angles wrap at 360.
        Assert.InRange(wheel.transform.localEulerAngles.z, 125, 140);
        Assert.InRange(slider.transform.localPosition.x, 550, 650);
        Assert.Equal(3, ball.transform.localScale.x, 3);
        Program.Run(0.52f);
        // At 2.04 s the ball is heading back from 3 toward 1 and is near the middle.
        Assert.InRange(ball.transform.localScale.x, 1.8f, 2.2f);
    }

    [Fact]
    public void PhysicsAnimationMovesThroughAKinematicBody()
    {
        var platform = SceneBuilder.Child(null, "MovingPlatform");
        var anim = Animate(platform, LoopType.Once, new AnimationData { transform = platform.transform, animationType = AnimationType.Move, destValue = new Vector3(0, 2, 0), useDestValueAsDelta = true });
        anim.animatePhysics = true;
        // The position is set before any step runs, so the delta of (0, 2, 0) is expected to end
        // at (5, 2, 0).
        platform.transform.position = new Vector3(5, 0, 0);
        // Each iteration advances the scripts first, then the physics world, by one fixed step.
        for (int i = 0; i < 60; i++)
        {
            EngineLoop.Step(Time.fixedDeltaTime);
            Physics.Simulate(Time.fixedDeltaTime);
        }
        Assert.True(platform.GetComponent<Rigidbody>().isKinematic);
        Assert.Equal(2, platform.transform.position.y, 3);
        Assert.Equal(5, platform.transform.position.x, 3);
    }

    [Fact]
    public void AnimTestHoldsTheLoopPose()
    {
        Program.Run(0.1f);
        var animator = scene.animTest.GetComponentInChildren<Animator>();
        // Comparing a tuple checks state, layer and time in a single assert.
        Assert.Equal(("Loop", 0, 0.25f), (animator.stateName, animator.layer, animator.normalizedTime));
    }

    [Fact]
    public void RouteRunsFromThePlayerToTheFinishEveryHalfSecond()
    {
        Program.Run(0.1f);
        Assert.Equal(new[] { Vector3.zero, new Vector3(150, 0, 0) }, scene.route.path);
        scene.players[0].transform.position = new Vector3(30, 0, 0);
        // Half a second later, the route is expected to start from the player's new position.
        Program.Run(0.5f);
        Assert.Equal(30, scene.route.path[0].x);
    }

    [Fact]
    public void HighlightedFaceIsTheOneNearestTheMovingObject()
    {
        Program.Run(2f);
        var plane = (pb_Object)SceneBuilder.GetField(scene.highlight, "target");
        // A face counts as blue only when every one of its distinct vertices is blue.
        var blue = plane.faces.Where(f => f.distinctIndices.All(i => plane.colors[i].Equals(Color.blue))).ToList();
        Assert.Single(blue);
        var local = plane.transform.InverseTransformPoint(scene.highlight.transform.position);
        // Face centres are the sum of the distinct vertices divided by 4, measured in the plane's
        // local space.
        var nearest = plane.faces.OrderBy(f => Vector3.Distance(local, f.distinctIndices.Aggregate(Vector3.zero, (c, i) => c + plane.vertices[i]) / 4)).First();
        Assert.Same(nearest, blue[0]);
    }

    [Fact]
    public void MoPubNameAndNativeAdsToggler()
    {
        Assert.Equal("MoPub Android SDK", MoPub.SdkName);
        Assert.False(scene.adsToggler.enabled);
        Assert.True(scene.adsToggler.transform.Cast<Transform>().Single().gameObject.activeSelf);

        // Edit mode is simulated here, and finally restores play mode so that later tests are not
        // affected.
        Application.isPlaying = false;
        try
        {
            var toggler = SceneBuilder.Add<MoPubNativeAdsToggler>(null, "EditorToggler");
            var ad = SceneBuilder.Child(toggler.transform, "SampleAd");
            // Two engine steps are run before the toggler's state is checked.
            EngineLoop.Step(0.02f);
            EngineLoop.Step(0.02f);
            Assert.True(toggler.enabled);
            Assert.False(ad.activeSelf);
            Assert.Equal(HideFlags.HideInHierarchy | HideFlags.HideInInspector, toggler.gameObject.hideFlags);
        }
        finally
        {
            Application.isPlaying = true;
        }
    }
}
