/*
 * Reflection helpers that turn a FunData (a method name plus typed argument strings) into a
 * callable ReflexMethodData. KeyType and KeyWord are parallel arrays, matched by index, that map
 * each DataType to a type-name string. GetTypeStr reads that mapping, GetType resolves the string
 * to a Type, and GetValueByStr parses each argument string. InitFunction combines these to pick a
 * public overload on the source component and binds it to the component and the parsed arguments.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class MyReflex
{
  /// <summary>
  ///   反射方法（根据函数名获）
  /// </summary>
  /// <param name="source"></param>
  /// <param name="funData"></param>
  /// <returns></returns>
  public static ReflexMethodData InitFunction(Component source, FunData funData)
  {
    string methodName = funData.mFunName;
    // An empty name yields null instead of a bound method.
    if (HKTools.IsEmpty(methodName))
    {
      return null;
    }

    var info = default(MethodInfo);
    object author = null;
    author = source;

    int funNum = 0;
    Type[] types = null;
    object[] param = null;
    if (funData != null && funData.mParams != null)
    {
      funNum = funData.mParams.Count;
      if (funNum > 0)
      {
        types = new Type[funNum];
        param = new object[funNum];
        FunctionParamData funParam = null;
        for (int i = 0; i < funNum; i++)
        {
          funParam = funData.mParams[i];
          // Each parameter contributes both a Type for overload selection and a parsed value. The
          // two arrays stay index-aligned with mParams.
          string typeName = funParam.mType.GetTypeStr();
          if (typeName == null)
          {
            types[i] = null;
          }
          else
          {
            types[i] = GetType(typeName);
          }

          param[i] = GetValueByStr(funParam.mType, funParam.mValue);
        }
      }
    }

    Type type = author.GetType();
    // With no parameters the method is looked up by name alone. Type.GetMethod(string) throws
    // AmbiguousMatchException if the name is overloaded.
    if (types != null)
    {
      info = type.GetMethod(methodName, types);
    }
    else
    {
      info = type.GetMethod(methodName);
    }

    // The MethodInfo.Invoke method group becomes the callback. It is called later with the
    // component as target and the parsed array as arguments.
    return new ReflexMethodData(info.Invoke, author, param);
  }

  public const string LIST = "List`1";
  /// <summary>
  /// Must stay in the same order as KeyWord: GetTypeStr returns KeyWord[i] for the i where
  /// KeyType[i] matches.
  /// </summary>
  public static DataType[] KeyType = new DataType[]
  {
    DataType.Bool,
    DataType.Byte,
    DataType.Short,
    DataType.Int,
    DataType.Long,
    DataType.Float,
    DataType.Double,
    DataType.String,
    DataType.Enum,
    DataType.Vector2,
    DataType.Vector3,
    DataType.Array,
    DataType.List,
    DataType.Dictionary
  };
  public static string[] KeyWord = new string[]
  {
    "System.Boolean",
    "System.SByte",
    "System.Int16",
    "System.Int32",
    "System.Int64",
    "System.Single",
    "System.Double",
    "System.String",
    "System.Enum",
    "UnityEngine.Vector2",
    "UnityEngine.Vector3",
    "[]",
    LIST,
    DIC
  };
  public const string DIC = "Dictionary`2";

  public static object GetValueByStr(DataType typeEnum, string value)
  {
    object result = null;
    switch (typeEnum)
    {
      // The Parse calls use the single-argument overloads, so number formats follow the current
      // culture and bad text throws FormatException. Byte is parsed as sbyte, matching
      // "System.SByte" in KeyWord.
      case DataType.Bool:
        return bool.Parse(value);
      case DataType.Byte:
        return sbyte.Parse(value);
      case DataType.Short:
        return short.Parse(value);
      case DataType.Int:
        return int.Parse(value);
      case DataType.Long:
        return long.Parse(value);
      case DataType.Float:
        return float.Parse(value);
      case DataType.Double:
        return double.Parse(value);
      case DataType.Enum:
        // An enum value is written as TypeName.Member and split at the last dot: "DataType.Int"
        // resolves type "DataType" and member "Int". The value must contain a dot.
        int dot = value.LastIndexOf('.');
        result = GetEnumValueByStr(GetType(value.Substring(0, dot)), value.Substring(dot + 1));
        break;
      case DataType.String:
        return value;
    }

    return result;
  }

  public static Type GetType(string className)
  {
    var type = default(Type);
    // If the plain lookup fails and the name has a dot, the text before the first dot is tried as
    // the assembly name. For example, "UnityEngine.Vector3" is retried as
    // "UnityEngine.Vector3,UnityEngine". A name still unresolved is logged and returned as null.
    type = Type.GetType(className);
    if (type == null)
    {
      int index = className.IndexOf(".");
      if (index >= 0)
      {
        string fileName = className.Substring(0, index);
        type = Type.GetType(className + "," + fileName);
      }

      if (type == null)
      {
        MyDebug.PrintErr("GetType = null! className = " + className);
      }
    }

    return type;
  }

  /// <summary>
  ///   得到枚举值
  /// </summary>
  /// <param name="type"></param>
  /// <param name="valueStr"></param>
  /// <returns></returns>
  public static object GetEnumValueByStr(this Type type, string valueStr)
  {
    object result = Enum.Parse(type, valueStr);
    return result;
  }

  /// <summary>
  ///   使用反射的方式直接执行方法
  /// </summary>
  /// <param name="type"></param>
  /// <param name="funName"></param>
  public static void DoMethod(this object author, Type type, string funName)
  {
    // Does nothing for an empty name. Otherwise it finds a public method by name and invokes it on
    // author with no arguments.
    if (HKTools.IsEmpty(funName))
    {
      return;
    }

    MethodInfo fun = type.GetMethod(funName);
    fun.Invoke(author, null);
  }

  /// <summary>
  ///   通过枚举得到类型字符串
  /// </summary>
  /// <param name="typeEnum"></param>
  /// <returns></returns>
  public static string GetTypeStr(this DataType typeEnum)
  {
    // None, and any value not listed in KeyType, give null.
    if (typeEnum == DataType.None)
    {
      return null;
    }

    for (int i = 0; i < KeyType.Length; i++)
    {
      if (KeyType[i] == typeEnum)
      {
        return KeyWord[i];
      }
    }

    return null;
  }
}
