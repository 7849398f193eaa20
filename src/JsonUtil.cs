/*
 * Parses JSON text, takes the array under jsonKey and converts each element's string value with
 * the supplied parser, keeping element order.
 */
using System;
using UnityEngine;
using Boomlagoon.JSON;

public class JsonUtil
{
    public static T[] JsonStringToArray<T>(string jsonString, string jsonKey, Func<string, T> parser)
    {
        JSONObject jsonObject = JSONObject.Parse(jsonString);
        var jsonArray = jsonObject.GetArray(jsonKey);
        T[] numbers = new T[jsonArray.Length];
        for (var i = 0; i < jsonArray.Length; i++)
        {
            numbers[i] = parser(jsonArray[i].Str);
        }
        return numbers;
    }
}
