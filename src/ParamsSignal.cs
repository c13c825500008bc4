using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[System.Serializable]
public class ParamsSignal
{
    Dictionary<string, object> list;

    public ParamsSignal() {
        if (list == null)
        {
            list = new Dictionary<string, object>();
        }
    }

    /// <summary>
    /// Установка параметра
    /// </summary>
    /// <param name="name">Имя параметра</param>
    /// <param name="param">Параметр</param>
    public void SetParam(string name, object param)
    {
        if ( !list.ContainsKey( name ))
        {
            list[name] = param;
        }
    }

    /// <summary>
    /// Получение параметра
    /// </summary>
    /// <param name="name">Имя параметра</param>
    /// <typeparam name="T">Тип параметра</typeparam>
    /// <returns>Возваращает параметр или, если нет, то default</returns>
    public T GetParam<T>( string name )
    {
        T result = default(T);

        if ( list.ContainsKey( name ) )
        {
            result = (T)list[name];
        }

        return result;
    }

    public void Remove(string key)
    {
        list.Remove(key);
    }

    /// <summary>
    /// Сбилдить параметр из обьекта
    /// </summary>
    /// <param name="obj">Обьект</param>
    /// <returns>Готовый параметр</returns>
    public static ParamsSignal Build(object obj)
    {
        ParamsSignal result = new ParamsSignal();
        foreach (var variable in obj.GetType().GetFields())
        {
            result.SetParam(variable.Name, variable.GetValue(obj));
        }
        return result;
    }

    /// <summary>
    /// Распарсить параметр
    /// </summary>
    /// <param name="signal">Параметр</param>
    /// <typeparam name="T">Тип обьекта</typeparam>
    /// <returns>Обьект</returns>
    public static T Parse<T>(ParamsSignal signal) where T : new() {
        T result = new T();

        foreach (var item in signal.list)
        {
            result.GetType().GetField(item.Key).SetValue(result, item.Value);
        }

        return result;
    }
}
