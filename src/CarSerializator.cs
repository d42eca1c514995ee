/*
 * Saves the car as text under one PlayerPrefs key and rebuilds it from the DriverBlock prefab plus
 * one prefab per listed block. Blocks are separated by "|", and each is written as
 * name;x;y;z;qx;qy;qz;qw with invariant-culture numbers.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Keeps the car in PlayerPrefs: each block's prefab name, local position and rotation.
/// </summary>
public static class CarSerializator
{
    private const string KEY = "Car";
    private const string ROOT_PREFAB = "DriverBlock";

    public static bool IsSavedCar()
    {
        return PlayerPrefs.HasKey(KEY);
    }

    public static void SaveCar(GameObject car)
    {
        List<string> blocks = new List<string>();
        foreach (BlockObject block in car.GetComponentsInChildren<BlockObject>())
        {
            // GetComponentsInChildren includes the root's own DriverBlock, which LoadCar creates
            // separately, so it is skipped here.
            if (block.gameObject == car)
            {
                continue;
            }

            Vector3 p = block.transform.localPosition;
            Quaternion r = block.transform.localRotation;
            // "(Clone)" is removed so the name matches a Resources prefab; an unrotated block at
            // (1,0,0) is saved as "Block;1;0;0;0;0;0;1".
            blocks.Add(string.Join(";", block.name.Replace("(Clone)", ""), FormatNumber(p.x), FormatNumber(p.y), FormatNumber(p.z), FormatNumber(r.x), FormatNumber(r.y), FormatNumber(r.z), FormatNumber(r.w)));
        }
        PlayerPrefs.SetString(KEY, string.Join("|", blocks.ToArray()));
        PlayerPrefs.Save();
    }

    public static void LoadCar(Vector3 position)
    {
        GameObject car = Object.Instantiate(Resources.Load<GameObject>(ROOT_PREFAB), position, Quaternion.identity);
        car.name = ROOT_PREFAB;
        foreach (string line in PlayerPrefs.GetString(KEY).Split('|'))
        {
            string[] fields = line.Split(';');
            // Short entries are skipped, such as the single empty entry from a save with no
            // blocks.
            if (fields.Length < 8)
            {
                continue;
            }

            GameObject block = Object.Instantiate(Resources.Load<GameObject>(fields[0]));
            block.name = fields[0];
            // worldPositionStays false keeps the local values set below relative to the car.
            block.transform.SetParent(car.transform, false);
            block.transform.localPosition = new Vector3(ParseNumber(fields[1]), ParseNumber(fields[2]), ParseNumber(fields[3]));
            block.transform.localRotation = new Quaternion(ParseNumber(fields[4]), ParseNumber(fields[5]), ParseNumber(fields[6]), ParseNumber(fields[7]));
        }
    }

    private static string FormatNumber(float value)
    {
        // The "R" format round-trips each float, so loading restores the exact saved value.
        return value.ToString("R", CultureInfo.InvariantCulture);
    }

    private static float ParseNumber(string value)
    {
        return float.Parse(value, CultureInfo.InvariantCulture);
    }
}
