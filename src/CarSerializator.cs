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
            if (block.gameObject == car)
            {
                continue;
            }

            Vector3 p = block.transform.localPosition;
            Quaternion r = block.transform.localRotation;
            blocks.Add(string.Join(";", block.name.Replace("(Clone)", ""), F(p.x), F(p.y), F(p.z), F(r.x), F(r.y), F(r.z), F(r.w)));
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
            string[] v = line.Split(';');
            if (v.Length < 8)
            {
                continue;
            }

            GameObject block = Object.Instantiate(Resources.Load<GameObject>(v[0]));
            block.name = v[0];
            block.transform.SetParent(car.transform, false);
            block.transform.localPosition = new Vector3(P(v[1]), P(v[2]), P(v[3]));
            block.transform.localRotation = new Quaternion(P(v[4]), P(v[5]), P(v[6]), P(v[7]));
        }
    }

    private static string F(float value)
    {
        return value.ToString("R", CultureInfo.InvariantCulture);
    }

    private static float P(string value)
    {
        return float.Parse(value, CultureInfo.InvariantCulture);
    }
}
