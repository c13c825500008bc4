/*
 * Extension and helper methods: uniform and weighted random picks from collections, and a
 * coroutine that moves a Transform over time. It also has a per-device group number and an MD5 hex
 * digest.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;


public static class Tools
{
    private static System.Random random = new System.Random();

    public static T Random<T>(this List<T> list)
    {
        // The int overload of Range excludes its upper bound, so every index is valid. An empty
        // list throws.
        var index = UnityEngine.Random.Range(0, list.Count);
        return list[index];
    }

    public static T Random<T>(this T[] array)
    {
        var index = UnityEngine.Random.Range(0, array.Length);
        return array[index];
    }

    public static T RandomChance<T>(this List<T> list) where T : IRandom
    {
        var sumChance = 0f;

        var piece = new float[list.Count];
        for (int i = 0; i < piece.Length; i++)
        {
            piece[i] = list[i].ReturnChance;
            sumChance += piece[i];
        }
        // With chances 50, 30 and 20 and a rand of 65, the first slot is passed (65 ≥ 50, leaving
        // 15) and the second is picked (15 < 30). If no slot is hit, as when all chances are zero,
        // the first item is returned.
        var rand = (float)random.NextDouble() * sumChance;
        for (int i = 0; i < piece.Length; i++)
        {
            if (rand < piece[i])
            {
                return list[i];
            }
            rand -= piece[i];
        }

        return list[0];
    }

    public static IEnumerator ToPosition(this Transform transform, Vector3 newPosition, float time, Action onEndTwin = null)
    {
        var oldPosition = transform.position;
        float newTime = Time.time + time;
        var onTime = 0f;

        do
        {
            // This is the fraction of time elapsed: with time 0.5, 0.25 s in gives 0.5. Lerp
            // clamps values past 1, the loop stops once the fraction exceeds 1, and then the
            // position is set exactly.
            onTime = 1f - (newTime - Time.time) / time;
            transform.position = Vector3.Lerp(oldPosition, newPosition, onTime);

            yield return null;
        } while (onTime <= 1f);

        transform.position = newPosition;

        onEndTwin?.Invoke();
    }

    public static int GetGroup(int totalGroup)
    {
        var uniqueID = SystemInfo.deviceUniqueIdentifier;
        var array = uniqueID.ToCharArray();

        // Sums the character codes of the device identifier, so the same identifier always maps to
        // the same group. Codes 65 and 66 with totalGroup 4 give 131 % 4 = 3, and a totalGroup of
        // 0 throws.
        var hashCode = array.ToList().Select(x => ((int)x)).Sum() % totalGroup;

        return hashCode;
    }

    public static string CreateMD5(string input)
    {
        using (MD5 md5 = System.Security.Cryptography.MD5.Create())
        {
            // ASCII encoding turns non-ASCII characters into '?' before hashing. The result is 32
            // uppercase hex characters.
            byte[] inputBytes = System.Text.Encoding.ASCII.GetBytes(input);
            byte[] hashBytes = md5.ComputeHash(inputBytes);

            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < hashBytes.Length; i++)
            {
                sb.Append(hashBytes[i].ToString("X2"));
            }
            return sb.ToString();
        }
    }

}
