/*
 * Holds shared default textures and builds the default particle and heat-distortion materials that
 * Detonator effects fall back on. Enabling a component makes it the static instance, destroying
 * the previous instance component if there was one. It then fills each still-empty material field
 * by calling the matching builder. The builders read the public texture fields, so those textures
 * must be assigned before the component is enabled. Disabling clears the static reference only
 * when it still points at this component.
 */
using UnityEngine;

/// <summary>
/// Default textures and materials for Detonator effects.
/// </summary>
[AddComponentMenu("Scripts/Detonator/Config")]
public class DetonatorConfig : MonoBehaviour
{
    #region Singleton

    /// <summary>
    /// Last enabled config; null until one is enabled, and null again after that one is disabled.
    /// </summary>
    static DetonatorConfig mInstance;

    public static DetonatorConfig Instance
    {
        get { return mInstance; }
    }

    void OnEnable()
    {
        if (mInstance != null)
        {
            // Only one config is kept: the earlier instance is destroyed as a component, leaving
            // its GameObject in place.
            Destroy(mInstance);
        }
        mInstance = this;

        // Materials that are already set, including ones built by an earlier enable, are kept;
        // only null or destroyed ones are rebuilt, since Unity's object check treats destroyed
        // materials as false.
        if (!defaultFireballAMaterial)
        {
            defaultFireballAMaterial = DefaultFireballAMaterial();
        }

        if (!defaultFireballBMaterial)
        {
            defaultFireballBMaterial = DefaultFireballBMaterial();
        }

        if (!defaultSmokeAMaterial)
        {
            defaultSmokeAMaterial = DefaultSmokeAMaterial();
        }

        if (!defaultSmokeBMaterial)
        {
            defaultSmokeBMaterial = DefaultSmokeBMaterial();
        }

        if (!defaultShockwaveMaterial)
        {
            defaultShockwaveMaterial = DefaultShockwaveMaterial();
        }

        if (!defaultSparksMaterial)
        {
            defaultSparksMaterial = DefaultSparksMaterial();
        }

        if (!defaultGlowMaterial)
        {
            defaultGlowMaterial = DefaultGlowMaterial();
        }

        // The heatwave builder can return null, so on hardware without image effects this field
        // stays empty and is tried again on every enable.
        if (!defaultHeatwaveMaterial)
        {
            defaultHeatwaveMaterial = DefaultHeatwaveMaterial();
        }
    }

    void OnDisable()
    {
        // A config that was replaced or already cleared must not null out the current instance.
        if (mInstance == this)
        {
            mInstance = null;
        }
    }

    #endregion


    /// <summary>
    /// A fully saturated and brightly lit texture of fire split into two images.
    /// </summary>
    public Texture2D fireballTexture;

    /// <summary>
    /// A flaired and soft radial texture for overlaying on top on additive particles to simulate light.
    /// </summary>
    public Texture2D glowTexture;

    /// <summary>
    /// A small dot with soft edges.
    /// </summary>
    public Texture2D glowDot;

    /// <summary>
    /// The normal map for heatwaves over the ground.
    /// </summary>
    public Texture2D heatwaveNormalMap;

    /// <summary>
    /// A ring-like shockwave.
    /// </summary>
    public Texture2D shockwaveTexture;

    /// <summary>
    /// A noisier smoke texture that resembles a mixture of layered puffs.
    /// </summary>
    public Texture2D smokeTexture;

    /// <summary>
    /// Built in OnEnable rather than set in the Inspector; each stays null until the first enable.
    /// </summary>
    [HideInInspector] public Material defaultFireballAMaterial;
    [HideInInspector] public Material defaultFireballBMaterial;
    [HideInInspector] public Material defaultSmokeAMaterial;
    [HideInInspector] public Material defaultSmokeBMaterial;
    [HideInInspector] public Material defaultShockwaveMaterial;
    [HideInInspector] public Material defaultSparksMaterial;
    [HideInInspector] public Material defaultGlowMaterial;
    [HideInInspector] public Material defaultHeatwaveMaterial;

    Material DefaultFireballAMaterial()
    {
        Material mat = new Material(Shader.Find("Particles/Additive"));
        mat.name = "FireballA-Default";

        mat.SetColor("_TintColor", Color.white);
        mat.mainTexture = fireballTexture;
        // The fire texture holds two images side by side; a horizontal scale of 0.5 samples u from
        // 0 to 0.5, the left image only.
        mat.mainTextureScale = new Vector2(0.5f, 1f);

        return mat;
    }

    Material DefaultFireballBMaterial()
    {
        Material mat = new Material(Shader.Find("Particles/Additive"));
        mat.name = "FireballB-Default";

        mat.SetColor("_TintColor", Color.white);
        mat.mainTexture = fireballTexture;
        mat.mainTextureScale = new Vector2(0.5f, 1f);
        // Offset 0.5 with the same 0.5 scale maps u to 0.5 through 1, the right image, so A and B
        // show different fire from one texture.
        mat.mainTextureOffset = new Vector2(0.5f, 0f);

        return mat;
    }

    Material DefaultSmokeAMaterial()
    {
        // Unlike the additive shaders used elsewhere here, alpha blending can darken what lies
        // behind; the smoke texture is split into halves like the fireball pair.
        Material mat = new Material(Shader.Find("Particles/Alpha Blended"));
        mat.name = "SmokeA-Default";

        mat.SetColor("_TintColor", Color.white);
        mat.mainTexture = smokeTexture;
        mat.mainTextureScale = new Vector2(0.5f, 1f);

        return mat;
    }

    Material DefaultSmokeBMaterial()
    {
        Material mat = new Material(Shader.Find("Particles/Alpha Blended"));
        mat.name = "SmokeB-Default";

        mat.SetColor("_TintColor", Color.white);
        mat.mainTexture = smokeTexture;
        mat.mainTextureScale = new Vector2(0.5f, 1f);
        mat.mainTextureOffset = new Vector2(0.5f, 0f);
        
        return mat;
    }

    Material DefaultSparksMaterial()
    {
        Material mat = new Material(Shader.Find("Particles/Additive"));
        mat.name = "Sparks-Default";

        mat.SetColor("_TintColor", Color.white);
        mat.mainTexture = glowDot;
        
        return mat;
    }

    Material DefaultShockwaveMaterial()
    {
        Material mat = new Material(Shader.Find("Particles/Additive"));
        mat.name = "Shockwave-Default";

        // A dark grey tint instead of white dims this additive material relative to the other
        // defaults.
        mat.SetColor("_TintColor", new Color(0.1f, 0.1f, 0.1f, 1f));
        mat.mainTexture = shockwaveTexture;

        return mat;
    }

    Material DefaultGlowMaterial()
    {
        Material mat = new Material(Shader.Find("Particles/Additive"));
        mat.name = "Glow-Default";

        mat.SetColor("_TintColor", Color.white);
        mat.mainTexture = glowTexture;

        return mat;
    }

    Material DefaultHeatwaveMaterial()
    {
        Material mat = null;
        // Returns null without building a material when the device reports no image-effect
        // support, so anything using the heatwave default must accept null.
        if (SystemInfo.supportsImageEffects)
        {
            mat = new Material(Shader.Find("HeatDistort"));
            mat.name = "Heatwave-Default";

            // The distortion shader reads the normal map through _BumpMap; no main texture or tint
            // is set.
            mat.SetTexture("_BumpMap", heatwaveNormalMap);
        }

        return mat;
    }
}
