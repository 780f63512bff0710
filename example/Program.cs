/*
 * Runs the game as a text session: Main builds the Menu scene, prints the screen, then plays each
 * line read from standard input and prints again until input ends or the game has quit. Start
 * clears the engine and registers each scene name with its builder before loading. A load takes
 * effect only at the end of a frame, so Start's 0.04 seconds (two frames of 0.02) first build the
 * scene, then wake and start its scripts before the first print.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Does Unity's part: loads the scenes, runs the frames with the keys read from standard input, prints the screen
public static class Game
{
    public static void Main()
    {
        Start("Menu");
        Console.Write(Screen());
        string line;
        while (!Engine.hasQuit && (line = Console.ReadLine()) != null)
        {
            Play(line);
            Console.Write(Screen());
        }
    }

    public static void Start(string sceneName)
    {
        Engine.Reset();
        Engine.RegisterScene("Menu", Scenes.Menu);
        Engine.RegisterScene("Level1", Scenes.Level1);
        Engine.RegisterScene("Level2", Scenes.Level2);
        // ExitMenu builds the same objects as Menu under another name, so Screen shows ExitMenu
        // after Level2's door.
        Engine.RegisterScene("ExitMenu", Scenes.Menu);
        SceneManager.LoadScene(sceneName);
        Play("- 0.04");
    }

    // "KEYS SECONDS" (KeyCode names joined by +, or - for none) holds the keys that long;
    // "click PlayGame|PlayAgain|QuitGame" does what the menu's button does
    public static void Play(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 2 && words[0] == "click")
        {
            // When Find gives null, the ?. makes the click do nothing.
            GameObject.Find("Buttons")?.SendMessage(words[1]);
        }
        else if (words.Length == 2)
        {
            // An unknown key name makes Enum.Parse throw, and nothing here catches it.
            KeyCode[] keys = words[0] == "-" ? new KeyCode[0] : words[0].Split('+').Select(Enum.Parse<KeyCode>).ToArray();
            // 0.1 seconds at the 0.02-second step gives 5 frames; a time that rounds to 0 frames
            // still runs one.
            int frames = Math.Max(1, (int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / Time.deltaTime));
            for (int i = 0; i < frames && !Engine.hasQuit; i++)
            {
                Engine.RunFrame(keys);
            }
        }
    }

    // The scene's name, what shows a sprite or an image, and the canvas's texts
    public static string Screen()
    {
        StringBuilder screen = new StringBuilder("== " + SceneManager.GetActiveScene().name + " ==\n");
        foreach (GameObject shown in Engine.activeObjects)
        {
            SpriteRenderer sprite = shown.GetComponent<SpriteRenderer>();
            Image image = shown.GetComponent<Image>();
            // && binds before ||: a sprite counts only while enabled and not fully transparent, an
            // image by its alpha alone.
            if (sprite != null && sprite.enabled && sprite.color.a > 0f || image != null && image.color.a > 0f)
            {
                Vector3 position = shown.transform.position;
                string art = sprite != null ? sprite.sprite?.name : image.sprite?.name;
                screen.AppendLine(string.Format(CultureInfo.InvariantCulture, "{0} ({1:0.0}, {2:0.0}) {3}", shown.name, position.x, position.y, art));
            }
            Text text = shown.GetComponent<Text>();
            Transform root = shown.transform;
            while (root.parent != null)
            {
                root = root.parent;
            }
            // Only texts whose topmost ancestor carries CanvaManager are printed, so Level1's
            // SignText under the sign is not.
            if (text != null && text.text != "" && root.GetComponent<CanvaManager>() != null)
            {
                screen.AppendLine("\"" + text.text + "\"");
            }
        }
        return screen.ToString();
    }
}
