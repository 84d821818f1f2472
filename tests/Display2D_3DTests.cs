/*
 * Drives Display2D_3D through its Unity life cycle against the engine and emulator stubs, then
 * checks the cubes, camera and quit signal it produces. Each test gets a new display from the
 * field initializer and constructor, which also reset the shared statics: held keys, an all-255
 * screen and the sprite line. Tests then set pixels or keys, call Update directly or through
 * Frames, and compare positions as printed by Vector3.ToString.
 */
using System;
using UnityEngine;
using Xunit;

// Each test drives Display2D_3D as Unity does: Start once, then Update once a frame.
public class Display2D_3DTests
{
    readonly Display2D_3D display = new Display2D_3D
    {
        Pixel3D_1 = new GameObject("Pixel3D_1"),
        Pixel3D_2 = new GameObject("Pixel3D_2"),
        Pixel3D_3 = new GameObject("Pixel3D_3"),
        _V_Camera = new Camera(),
    };

    public Display2D_3DTests()
    {
        // Input.Held and the emulator fields are static and outlive each test instance, so they
        // are reset before Start runs.
        Input.Held.Clear();
        Array.Fill(UnityGB.Emulator.pixels, 255u);
        UnityGB.Emulator._High_Sprite_Y = 0;
        display.Start();
    }

    /// <summary>
    /// Indexes row by row with a width of 160; for example (159, 10) lands at 10 * 160 + 159 =
    /// 1759.
    /// </summary>
    static void SetPixel(int w, int h, uint value) => UnityGB.Emulator.pixels[h * 160 + w] = value;

    void Frames(int count, int spriteY)
    {
        for (int frame = 0; frame < count; frame++)
        {
            // Set again before every Update because the camera test expects the display to zero
            // this value after a frame.
            UnityGB.Emulator._High_Sprite_Y = spriteY;
            display.Update();
        }
    }

    [Fact]
    public void ShadesShowCubesThatAreParkedAndReturn()
    {
        SetPixel(0, 0, 0);
        SetPixel(159, 10, 85);
        SetPixel(5, 5, 170);
        display.Update();

        GameObject dark = display.T_pixels_C1[0];
        GameObject grey = display.T_pixels_C2[10 * 160 + 159];
        Assert.Equal("Pixel3D_3(Clone)", dark.name);
        Assert.Equal("(1280, -400, 200)", dark.transform.position.ToString());
        Assert.Equal("Pixel3D_2(Clone)", grey.name);
        Assert.Equal("(8, -400, 280)", grey.transform.position.ToString());
        Assert.Equal("Pixel3D_1(Clone)", display.T_pixels_C3[5 * 160 + 5].name);
        Assert.Null(display.T_pixels_C1[1]);
        Assert.Null(display.T_pixels_C2[1]);
        Assert.Null(display.T_pixels_C3[1]);

        // Each pixel's shade changes here, so the test expects the cubes from the old shade to be
        // parked at x = -4000. A C2 cube is expected at (0, 0).
        SetPixel(0, 0, 85);
        SetPixel(159, 10, 30);
        display.Update();
        Assert.Equal(-4000, dark.transform.position.x);
        Assert.Equal(-4000, grey.transform.position.x);
        Assert.Equal("(1280, -400, 200)", display.T_pixels_C2[0].transform.position.ToString());

        SetPixel(0, 0, 0);
        display.Update();
        // Going back to shade 0 is expected to reuse the parked cube rather than clone a new one.
        Assert.Same(dark, display.T_pixels_C1[0]);
        Assert.Equal("(1280, -400, 200)", dark.transform.position.ToString());
        Assert.Equal(-4000, display.T_pixels_C2[0].transform.position.x);
    }

    [Fact]
    public void CameraFollowsTheHighestSpriteWhileTIsToggledOn()
    {
        Transform camera = display._V_Camera.transform;
        display.Update();
        Assert.Equal("(0, 400, 260)", camera.position.ToString());

        // While t is held, three frames leave the camera as it was and the fourth moves it, so the
        // toggle is expected to take effect on the fourth frame.
        Input.Held.Add("t");
        Frames(3, 60);
        Assert.Equal("(0, 400, 260)", camera.position.ToString());
        Frames(1, 60);
        Assert.Equal(80, display._Y_End);
        Assert.Equal("(0, 0, 795)", camera.position.ToString());
        Assert.Equal(0, UnityGB.Emulator._High_Sprite_Y);

        Input.Held.Clear();
        Frames(1, 200);
        Assert.Equal(80, display._Y_End);
        Assert.Equal("(0, 0, 790)", camera.position.ToString());

        // The camera's line stops one short of the target, inside the dead band.
        Frames(70, 60);
        Assert.Equal(81, display._Y_Camera);
        Assert.Equal("(0, 0, 485)", camera.position.ToString());

        Input.Held.Add("t");
        Frames(3, 60);
        Assert.Equal("(0, 0, 485)", camera.position.ToString());
        Frames(1, 60);
        Assert.Equal("(0, 400, 260)", camera.position.ToString());
    }

    [Fact]
    public void EscapeQuits()
    {
        bool quit = false;
        // Kept in a variable so it can be unsubscribed afterwards, since the static event would
        // otherwise keep firing into later tests.
        Action onQuit = () => quit = true;
        Application.quitting += onQuit;
        display.Update();
        Assert.False(quit);
        Input.Held.Add("escape");
        display.Update();
        Application.quitting -= onQuit;
        Assert.True(quit);
    }
}
