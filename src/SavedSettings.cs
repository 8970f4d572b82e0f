/*
 * Plain data class holding display, graphics, audio, tutorial and mouse settings as public fields,
 * with no behaviour.
 */
using UnityEngine;

public class SavedSettings
{
    public bool fullScreen, vSync;
    public int resolutionIndex;
    public bool antialiasing;
    public float gammaSetting, volumeSetting;
    public bool hasRun, reflection, bloom;
    public int qualitySettings, shaderSettings;
    public bool tutorialCoplete;
    public bool xval, yval;
    public float mSens;
}
