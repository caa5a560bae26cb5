/*
 * Replaces UnityEngine.Debug for project code, because a type in the global namespace takes
 * precedence over the using directive. Calls marked Conditional("DEVELOPMENT_BUILD") are removed,
 * argument evaluation included, from callers compiled without that symbol. The log methods among
 * them also check Unity's debug-build flag at run time.
 */
using System;
using System.Diagnostics;
using UnityEngine;

public static class Debug
{
    /// <summary>
    /// Copied from Unity once, at type initialisation; Config reads it to choose the development or
    /// production settings.
    /// </summary>
    public static bool isDebugBuild = UnityEngine.Debug.isDebugBuild;

    [Conditional("DEVELOPMENT_BUILD")]
    public static void Break()
    {
        if(IsEnable()) UnityEngine.Debug.Break();
        return;
    }

    [Conditional("DEVELOPMENT_BUILD")]
    public static void Log(object message)
    {
        if(IsEnable()) UnityEngine.Debug.Log(message);
        return;
    }

    [Conditional("DEVELOPMENT_BUILD")]
    public static void Log(object message, UnityEngine.Object context)
    {
        if(IsEnable()) UnityEngine.Debug.Log(message, context);
        return;
    }

    /// <summary>
    /// Reads Unity's flag directly each time rather than the copied isDebugBuild field.
    /// </summary>
    static bool IsEnable()
    {
        return UnityEngine.Debug.isDebugBuild;
    }

    /// <summary>
    /// Unlike the log methods, the draw helpers have no run-time IsEnable check and rely only on
    /// the compile symbol.
    /// </summary>
    [Conditional("DEVELOPMENT_BUILD")]
    public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0.0f, bool depthTest = true) 
    { 
        UnityEngine.Debug.DrawLine(start, end, color, duration, depthTest);
    }

    [Conditional("DEVELOPMENT_BUILD")]
    public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration = 0.0f, bool depthTest = true) 
    { 
        UnityEngine.Debug.DrawRay(start, dir, color, duration, depthTest);
    }

    [Conditional("DEVELOPMENT_BUILD")]
    public static void LogError(object message)
    {
        if(IsEnable()) UnityEngine.Debug.LogError(message);
    }

    [Conditional("DEVELOPMENT_BUILD")]
    public static void LogError(object message, UnityEngine.Object context)
    {
        if(IsEnable()) UnityEngine.Debug.LogError(message, context);
    }

    /// <summary>
    /// Not conditional: exceptions are logged in every build.
    /// </summary>
    public static void LogException(Exception exception)
    {
        UnityEngine.Debug.LogException(exception);
    }

    public static void LogException(Exception exception, UnityEngine.Object context)
    {
        UnityEngine.Debug.LogException(exception, context);
    }

    [Conditional("DEVELOPMENT_BUILD")]
    public static void LogWarning(object message)
    {
        if(IsEnable()) UnityEngine.Debug.LogWarning(message);
    }

    [Conditional("DEVELOPMENT_BUILD")]
    public static void LogWarning(object message, UnityEngine.Object context)
    {
        if(IsEnable()) UnityEngine.Debug.LogWarning(message, context);
    }
}
