/*
 * Turns every listed URP renderer feature on or off together to give the greyscale effect. Because
 * of ExecuteAlways, Awake runs in edit mode as well as in play mode.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering.Universal;
 
[System.Serializable]
public struct RenderFeatureToggle
{
    public ScriptableRendererFeature feature;
    public bool isEnabled;
}
 
[ExecuteAlways]
public class RenderFeatureToggler : MonoBehaviour
{
    [SerializeField] UniversalRenderPipelineAsset pipelineAsset;
    [SerializeField] List<RenderFeatureToggle> renderFeatures = new List<RenderFeatureToggle>();

    private void Awake()
    {
        // Starting with the features off matches the mask starting off in PlayerMovement.
        ToggleGreyScale(false);
    }
    public void ToggleGreyScale(bool toggle){
        foreach (RenderFeatureToggle renderFeatureToggle in renderFeatures)
        {
            renderFeatureToggle.feature.SetActive(toggle);
        } 
    }
}
