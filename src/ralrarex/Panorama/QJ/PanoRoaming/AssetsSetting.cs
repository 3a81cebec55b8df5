/*
 * Applies loaded assets to a roaming scene: a texture goes onto the surrounding renderer's
 * material, and an audio clip goes onto an AudioSource that is created when needed.
 * LoadAssetsSetting fetches a path with WWW, stores the texture or clip according to asset type
 * and calls the matching setter. The parameterless setters use those stored fields, while the
 * overloads take the asset directly. GradientEffect_WhitetoBlack is a coroutine that fades the
 * renderer's material colour between white and black.
 */
using UnityEngine;
using System.Collections;
using ralrarex.Panorama.QJ.Common;

namespace ralrarex.Panorama.QJ.PanoRoaming
{
    public class AssetsSetting : MonoBehaviour
    {

        public Renderer m_AroundRenderer;
        [HideInInspector]
        public Renderer m_ArrowRenderer;
        [HideInInspector]
        public AudioSource m_AudioSource;

        [HideInInspector]
        public Texture2D m_AroundTexture;
        [HideInInspector]
        public string m_XMLInfo;
        [HideInInspector]
        public AudioClip m_AudioClip;

        [HideInInspector]
        public string ShowText;


        public static AssetsSetting Instance;


        void Awake()
        {
            Instance = this;
        }

        public void AudioSetting(AudioClip audioSourceClip)
        {
            // If there is no source yet, one is added; otherwise the current one is stopped. In
            // both cases GetComponent then picks up the source on this object.
            if (m_AudioSource == null)
            {
                gameObject.AddComponent<AudioSource>();
            }
            else
            {
                m_AudioSource.Stop();
            }
            m_AudioSource = GetComponent<AudioSource>();
            m_AudioSource.clip = audioSourceClip;
            // Only this overload sets minDistance; the parameterless overload leaves the source's
            // current value.
            m_AudioSource.minDistance = 1000;
            m_AudioSource.Play();
        }

        public void AudioSetting()
        {
            if (m_AudioSource == null)
            {
                gameObject.AddComponent<AudioSource>();
            }
            else
            {
                m_AudioSource.Stop();
            }
            m_AudioSource = GetComponent<AudioSource>();
            m_AudioSource.clip = m_AudioClip;
            m_AudioSource.Play();
        }

        public void AroundTextureSetting(Texture2D textureSource)
        {
            m_AroundRenderer.material.mainTexture = textureSource;
        }

        public void AroundTextureSetting()
        {
            m_AroundRenderer.material.mainTexture = m_AroundTexture;
        }

        public IEnumerator GradientEffect_WhitetoBlack(float GradientLerpTime = 1, bool GradientLerp = true)
        {
            // GradientTime runs from 0 to 1. With the defaults, each 0.01 s wait adds 0.01, so
            // about 100 steps take at least one second; a GradientLerpTime of 2 halves each step.
            // A GradientLerpTime of 0 makes the step infinite, so the loop ends after one step at
            // the end colour.
            float GradientTime = 0f;
            float deltaTime = 0.01f;
            while (GradientTime < 1)
            {
                yield return new WaitForSeconds(deltaTime);
                GradientTime += (1.0f / GradientLerpTime) * deltaTime;
                // When true, the colour fades from white to black; when false, from black to
                // white.
                if (GradientLerp)
                {
                    m_AroundRenderer.material.color = Color.Lerp(Color.white, Color.black, GradientTime);
                }
                else
                {
                    m_AroundRenderer.material.color = Color.Lerp(Color.black, Color.white, GradientTime);
                }
            }

        }

        // Update is called once per frame
        void Update()
        {

        }
        public IEnumerator LoadAssetsSetting( string path  ,  AllTypeEnum.AssetType type )
        {
            WWW www = new WWW(path);
            // Yields until the request finishes, so isDone is true after this point.
            yield return www;

            if (www.isDone)
            {
                if (type == AllTypeEnum.AssetType.TypeHotSpotTexture)
                {
                }
                if (type == AllTypeEnum.AssetType.TypeAroundTexture)
                {
                    m_AroundTexture = www.texture;
                    AroundTextureSetting();
                }
                if (type == AllTypeEnum.AssetType.TypeAudio)
                {
                    m_AudioClip = www.audioClip;
                    AudioSetting();
                }
            }
            // Errors are only logged here; the type branches above run before this check.
            if (www.error != null)
            {
                Debug.LogWarning("cuowunairong=" + www.error);
            }
            // After every load, frees assets that are no longer referenced, forces a garbage
            // collection and releases the request.
            Resources.UnloadUnusedAssets();
            System.GC.Collect();
            www.Dispose();
        }
    }
}
