/*
 * Runs the game from the console. A background thread queues each typed line, and every 20 ms the
 * main loop turns the queued lines into keys, steps one frame at the stopwatch's time and prints
 * the text board whenever it has changed, until a script calls Application.Quit. Frame sets the
 * time and keys that scripts read, then runs Update and any pending scene load.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Plays the host's part: loads scene 0, then runs a frame every 20 ms from a real clock and the keys
/// typed (a KeyCode name a line), printing the board whenever it changes, until a script quits.
/// </summary>
public static class Program
{
    public static void Main()
    {
        // The reader thread and the main loop both use this queue, so it must be a concurrent one.
        ConcurrentQueue<string> typed = new ConcurrentQueue<string>();
        // ReadLine blocks, so it runs off the frame loop, and as a background thread it doesn't
        // keep the process alive once the loop ends.
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                typed.Enqueue(line.Trim());
            }
        }) { IsBackground = true }.Start();

        Stopwatch clock = Stopwatch.StartNew();
        Load();
        string shown = null;
        while (!Application.quitRequested)
        {
            List<KeyCode> keys = new List<KeyCode>();
            while (typed.TryDequeue(out string line))
            {
                // The name round trip rejects digits such as "3", which parse to the member with
                // value 3 but print as "Q".
                if (Enum.TryParse(line, out KeyCode key) && key.ToString() == line)
                {
                    keys.Add(key);
                }
                else
                {
                    Console.WriteLine("unknown key: " + line);
                }
            }
            Frame((float)clock.Elapsed.TotalSeconds, keys.ToArray());
            string board = Board();
            // shown starts null, so the first board is always printed.
            if (board != shown)
            {
                Console.WriteLine(shown = board);
            }
            Thread.Sleep(20);
        }
    }

    public static void Load()
    {
        SceneManager.scenes[0] = Scene0.Build;
        // This only records the index. The frame below runs Update on the objects still loaded,
        // then clears them and builds scene 0.
        SceneManager.LoadScene(0);
        Frame(0);
    }

    /// <summary>
    /// Keys last one frame: the next call replaces the set, which is empty if no keys are given.
    /// </summary>
    public static void Frame(float time, params KeyCode[] keys)
    {
        Time.realtimeSinceStartup = time;
        Input.keysDown = new HashSet<KeyCode>(keys);
        SceneManager.RunFrame();
    }

    /// <summary>The icon shown in a slot or choice button, or null while it is empty.</summary>
    public static string Icon(GameObject slot) => slot.transform.GetChild(0).GetComponent<Image>().sprite?.name;

    static string Board()
    {
        StringBuilder board = new StringBuilder("\n");
        for (int row = Arena.lengthOfArena - 1; row >= 0; row--)
        {
            for (int column = 0; column < Arena.lengthOfArena; column++)
            {
                // If both robots share a cell, Robot1 is drawn.
                board.Append(Cell("Robot1", column, row) ?? Cell("Robot2", column, row) ?? " .");
            }
            board.AppendLine();
        }
        foreach (string name in new[] { "Player1", "Player2" })
        {
            Controller controller = GameObject.Find(name).GetComponent<Controller>();
            board.Append(name + " slots:");
            foreach (GameObject slot in controller.operationBtnGO)
            {
                board.Append(" " + (Icon(slot) ?? "-"));
            }
            // Pointer height becomes a slot: anchorMin.y 0.5 gives part 0.5, and 0.5 × 5 truncates
            // to 2, shown as slot 3.
            float part = 1 - controller.pointer.GetComponent<RectTransform>().anchorMin.y;
            board.AppendLine($" | offered: {Icon(controller.choiceBtnGo[0])} | pointer at slot {Math.Clamp((int)(part * 5), 0, 4) + 1}");
        }
        return board.Append("Win: " + GameObject.Find("Win").GetComponent<Text>().text).ToString();
    }

    /// <summary>The robot's number and the way its sprite faces, if it stands in this cell.</summary>
    static string Cell(string robot, int column, int row)
    {
        GameObject go = GameObject.Find(robot);
        Vector3 position = go.transform.localPosition;
        // Position becomes a cell: x -0.40 gives (-0.40 + 0.56) / 0.16 = 1, which is column 1, and
        // 0.56 gives 7.
        if (Math.Round((position.x + 0.56) / 0.16) != column || Math.Round((position.y + 0.56) / 0.16) != row)
        {
            return null;
        }
        float z = go.GetComponent<Robot_BehaviourScript>().spriteGO.transform.localEulerAngles.z;
        // The angle is folded into 0–360, then into quarter turns: -90 becomes 270, which is index
        // 3, so Robot1 at its start prints "1>".
        return robot.Substring(5) + "^<v>"[(int)Math.Round((z % 360 + 360) % 360 / 90) % 4];
    }
}
