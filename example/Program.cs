// Does the Unity player's part for Display2D_3D: builds the scene, calls Start, then Update once a
// frame as the frames file says, and prints the camera and the cubes shown in place of drawing them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

var display = new Display2D_3D
{
    Pixel3D_1 = new GameObject("Pixel3D_1"),
    Pixel3D_2 = new GameObject("Pixel3D_2"),
    Pixel3D_3 = new GameObject("Pixel3D_3"),
    _V_Camera = new Camera(),
};
bool quit = false;
Application.quitting += () => quit = true;
display.Start();

// Each frame line with the pixels (W, H, VALUE) listed under it; lines starting with # are comments.
var frames = new List<(string line, string[] words, List<int[]> pixels)>();
foreach (string line in File.ReadLines(args[0]))
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0 || words[0].StartsWith('#'))
        continue;
    if (words[0] == "frame")
        frames.Add((line, words, new List<int[]>()));
    else
        frames[^1].pixels.Add(words.Select(int.Parse).ToArray());
}

foreach (var (line, words, pixels) in frames)
{
    Array.Fill(UnityGB.Emulator.pixels, 255u);
    foreach (int[] pixel in pixels)
        UnityGB.Emulator.pixels[pixel[1] * display.WIDTH + pixel[0]] = (uint)pixel[2];
    Input.Held.Clear();
    Input.Held.UnionWith(words.Skip(3));

    for (int count = int.Parse(words[1]); count > 0 && !quit; count--)
    {
        UnityGB.Emulator._High_Sprite_Y = int.Parse(words[2]);
        display.Update();
    }

    Console.WriteLine(line);
    Console.WriteLine($"  camera {display._V_Camera.transform.position}");
    foreach (GameObject cube in display.T_pixels_C1.Concat(display.T_pixels_C2).Concat(display.T_pixels_C3))
        if (cube != null && cube.transform.position.x != -4000)
            Console.WriteLine($"  {cube.name} {cube.transform.position}");
    if (quit)
    {
        Console.WriteLine("  Application.Quit");
        break;
    }
}
