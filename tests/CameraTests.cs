/*
 * Checks three camera-side behaviours: a shake started by an animation event, a canvas that copies
 * the camera's rotation, and the focus filter's blit parameters. MainCamera builds a tagged camera
 * with extra components, Send calls engine callbacks by name, and Filter prepares a disabled
 * filter on a 1920 by 1080 screen after clearing the last blit record.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

public class CameraTests : EngineTest
{
    /// <summary>
    /// Camera is always the first component, followed by the given ones copied from index 1.
    /// </summary>
    static GameObject MainCamera(Vector3 position, params System.Type[] components)
    {
        var types = new System.Type[components.Length + 1];
        types[0] = typeof(Camera);
        components.CopyTo(types, 1);
        return Scenes.Make("Main Camera", null, go => { go.tag = "MainCamera"; go.transform.position = position; }, types);
    }

    /// <summary>A message the engine sends by name (an animation event, a render callback).</summary>
    static void Send(Component target, string message, params object[] args) =>
        target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(target, args);

    [Fact]
    public void AnAnimationShakesTheCameraWhichReturnsToRest()
    {
        // A fixed seed makes the shake offsets the same on every run.
        Random.generator = new System.Random(7);
        GameObject cam = MainCamera(new Vector3(3, 2, -10), typeof(CameraShake));
        AnimCameraShake boss = Scenes.Make<AnimCameraShake>("Boss", a =>
        {
            a.cameraShake = cam.GetComponent<CameraShake>();
            // Offsets must stay within amount 0.5 (plus 1e-4 float slack) and keep z; after timer
            // 0.3 the camera is back at rest.
            a.amount = 0.5f;
            a.timer = 0.3f;
        });
        // One frame lets the camera settle before its rest position is read.
        Host.Frame();
        Vector3 rest = cam.transform.position;

        Send(boss, "Shake");
        bool moved = false;
        for (int i = 0; i < 10; i++)
        {
            Vector3 p = cam.transform.position;
            Assert.True((p - rest).magnitude <= 0.5f + 1e-4f, "offset " + (p - rest));
            Assert.Equal(rest.z, p.z);
            moved |= p != rest;
            Host.Frame();
        }
        Assert.True(moved);

        Host.Run(0.3f);
        Assert.True(cam.transform.position == rest, "at " + cam.transform.position);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void ACanvasFacesTheCameraWhateverItsParent()
    {
        GameObject cam = MainCamera(new Vector3(0, 0, -10));
        cam.transform.rotation = Quaternion.Euler(0, 0, 15);
        // The enemy is turned 180 degrees about y, so a canvas that kept its parent's rotation
        // would not match the camera.
        GameObject enemy = Scenes.Make("Enemy", null, go => go.transform.rotation = Quaternion.Euler(0, 180, 0));
        Transform canvas = Scenes.Make("HpCanvas", enemy.transform, null, typeof(BillboardCanvas)).transform;

        Host.Frame();
        Assert.True(canvas.eulerAngles == cam.transform.eulerAngles, "canvas at " + canvas.eulerAngles);

        cam.transform.rotation = Quaternion.Euler(0, 0, -10);
        Host.Frame();
        Assert.True(canvas.eulerAngles == cam.transform.eulerAngles, "canvas at " + canvas.eulerAngles);
        Assert.Empty(Host.exceptions);
    }

    /// <summary>
    /// Clearing lastBlit keeps a blit recorded by an earlier test from passing these checks.
    /// </summary>
    static Sample Filter(Transform target, float intensity)
    {
        Screen.width = 1920;
        Screen.height = 1080;
        Graphics.lastBlit = default;
        Sample sample = MainCamera(new Vector3(0, 0, -10), typeof(Sample)).GetComponent<Sample>();
        sample.enabled = false;
        sample.shader = Shader.Find("Custom/Focus");
        sample.target = target;
        sample.radius = 0.5f;
        sample.intensity = intensity;
        return sample;
    }

    [Fact]
    public void TheFilterBlitsThroughItsMaterialFocusedOnTheTarget()
    {
        // One pixel in world units when 1080 pixels span 10 units; the coal sits 480 px right of
        // and 135 px above the centre.
        float unit = 2 * 5f / 1080;
        Transform coal = Scenes.Make("BurnCoal", null, go => go.transform.position = new Vector3(480 * unit, 135 * unit)).transform;
        Sample sample = Filter(coal, 0.8f);
        // The filter is enabled only after a first frame, then given a frame of its own.
        Host.Frame();
        sample.enabled = true;
        Host.Frame();
        RenderTexture source = new RenderTexture(), destination = new RenderTexture();

        Send(sample, "OnRenderImage", source, destination);

        var (from, to, material) = Graphics.lastBlit;
        Assert.Same(source, from);
        Assert.Same(destination, to);
        Assert.Same(sample.shader, material.shader);
        // The offsets are -480/1920 = -0.25 and -135/1080 = -0.125; _a is radius 0.5 scaled by
        // 1080/1920, _b is the radius, and _bwBlend is the intensity.
        Assert.Equal(-0.25f, material.GetFloat("_offsetX"), 3);
        Assert.Equal(-0.125f, material.GetFloat("_offsetY"), 3);
        Assert.Equal(0.5f * 1080 / 1920, material.GetFloat("_a"), 3);
        Assert.Equal(0.5f, material.GetFloat("_b"), 3);
        Assert.Equal(0.8f, material.GetFloat("_bwBlend"), 3);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void WithoutTargetTheFilterFocusesTheCentreAndAtZeroItOnlyCopies()
    {
        Transform coal = Scenes.Make("BurnCoal", null, go => go.transform.position = new Vector3(3, -2)).transform;
        Sample sample = Filter(coal, 1);
        sample.enabled = true;
        Host.Frame();
        RenderTexture source = new RenderTexture(), destination = new RenderTexture();
        Send(sample, "OnRenderImage", source, destination);

        // With no target the offsets fall back to 0, the screen centre.
        sample.target = null;
        Send(sample, "OnRenderImage", source, destination);
        Material material = Graphics.lastBlit.mat;
        Assert.Equal(0f, material.GetFloat("_offsetX"));
        Assert.Equal(0f, material.GetFloat("_offsetY"));

        // At intensity 0 the blit copies source to destination with no material.
        sample.intensity = 0;
        Send(sample, "OnRenderImage", source, destination);
        Assert.Same(source, Graphics.lastBlit.source);
        Assert.Same(destination, Graphics.lastBlit.dest);
        Assert.Null(Graphics.lastBlit.mat);
        Assert.Empty(Host.exceptions);
    }
}
