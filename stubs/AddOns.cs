// Stand-ins for Unity's scene loading and add-ons and for the third-party Outline effect, not the real ones.
using System;
using UnityEngine;

namespace UnityEngine.UI
{
    public class Slider : MonoBehaviour
    {
        float v;
        public SliderEvent onValueChanged = new SliderEvent();
        public float value { get => v; set { if (v != value) onValueChanged.calls?.Invoke(v = value); } }
    }

    public class SliderEvent
    {
        public Action<float> calls;
        public void AddListener(Action<float> call) => calls += call;
    }

    public class Image : MonoBehaviour { public Sprite sprite; public Color color; }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Unloads the current scene; the scenes themselves are not part of this project.
        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.components.Clear();
            Engine.routines.Clear();
            Debug.Log("Loading scene " + sceneBuildIndex);
        }
    }
}

namespace TMPro { public class TextMeshProUGUI : MonoBehaviour { public string text; } }

namespace UnityEngine.InputSystem
{
    public class InputActionReference : ScriptableObject { public InputAction action = new InputAction(); }

    // The example sets value and pressed for each frame.
    public class InputAction
    {
        public bool enabled, pressed;
        public object value;
        public void Enable() => enabled = true;
        public void Disable() => enabled = false;
        public bool WasPressedThisFrame() => enabled && pressed;
        public T ReadValue<T>() where T : struct => enabled && value is T v ? v : default;
    }
}

namespace UnityEngine.Rendering.Universal
{
    public class UniversalRenderPipelineAsset : ScriptableObject { }

    public class ScriptableRendererFeature : ScriptableObject { public bool isActive; public void SetActive(bool active) => isActive = active; }
}

namespace UnityEngine.AI { public class NavMeshAgent : Behaviour { public bool isStopped; } }

namespace Unity.VisualScripting
{
    public static class ComponentExtensions
    {
        public static T AddComponent<T>(this Component component) where T : Component, new() => component.gameObject.AddComponent<T>();
    }
}

// The highlight of an outline effect: on while enabled.
public class Outline : MonoBehaviour { }
