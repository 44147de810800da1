/*
 * Offers profiler sample entry points whose bodies are empty, so each call returns at once and
 * records nothing.
 */
using UnityEngine;

public class ProfilerSample {
	public static bool EnableProfilerSample = true;
	public static bool EnableFormatStringOutput = true;

	public static void BeginSample(string name) {
	}

    public static void BeginSample(string formatName, params object[] args)
    {
    }

	public static void EndSample() {
	}
}
