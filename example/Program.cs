// The start: builds the scene, shows what a player first sees, then plays from typed commands,
// one a line, until the input ends (see README.md).
using System;
using System.Globalization;
using GoogleMobileAds.Api;
using UnityEngine;

var game = Scene.Build();
// One frame of 0.02 s, so Awake and Start run at game time 0.02 and the first screen's changes
// print.
Engine.Run(0.02f);
// The names that the press command accepts. Each is called as a method by its name.
var buttons = "ActiveGame ActiveShop ActiveMain ActiveGameByTry ActiveGameByRward ActiveMainByReward ClickedRewardAD".Split(' ');
for (string line; (line = Console.ReadLine()) != null;)
{
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    // Besides the list, Skin followed by one digit from 0 to 8 is accepted. The public method with
    // that name is invoked on both the game manager and the shop's instance; GetMethod gives null
    // for a script that lacks it, so that script is skipped.
    if (words is ["press", var name] && (Array.IndexOf(buttons, name) >= 0 || name is ['S', 'k', 'i', 'n', >= '0' and <= '8']))
        foreach (MonoBehaviour script in new MonoBehaviour[] { game, Shop.inst })
            script.GetType().GetMethod(name)?.Invoke(script, null);
    else if (words is ["tap", var x, var y] && Number(x, out var screenX) && Number(y, out var screenY))
        Engine.Tap(screenX, screenY);
    else if (words is ["wait", var s] && Number(s, out var seconds))
        Engine.Run(seconds);
    else if (words is ["ads", "fill" or "nofill" or "fail"])
        (MobileAds.NoFill, MobileAds.ShowFails) = (words[1] == "nofill", words[1] == "fail");
    else
        Console.WriteLine($"commands: press BUTTON ({string.Join(", ", buttons)}, Skin0 ... Skin8), tap X Y, wait SECONDS, ads fill|nofill|fail");
}

// Invariant culture, so "0.5" parses the same under every locale.
static bool Number(string text, out float value) => float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
