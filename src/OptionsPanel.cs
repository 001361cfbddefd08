/*
 * Defines the Options context: a Visible flag and two float values, VolumeMusic and Quality, each
 * kept in a readonly Property under a plain value accessor.
 */
using EZData;

public class Options : Context
{
    private readonly Property<bool> _privateVisibleProperty = new Property<bool>();
    /// <summary>
    /// The floats are stored as set; this class does no clamping or range check, so callers supply
    /// values already in the range they need.
    /// </summary>
    private readonly Property<float> _privateVolumeMusicProperty = new Property<float>();
    private readonly Property<float> _privateQualityProperty = new Property<float>();

    #region Visible
    public Property<bool> VisibleProperty { get { return _privateVisibleProperty; } } 
    public bool Visible { get { return VisibleProperty.GetValue(); }  set { VisibleProperty.SetValue(value); } }
    #endregion

    #region VolumeMusic
    public Property<float> VolumeMusicProperty { get { return _privateVolumeMusicProperty; } } 
    public float VolumeMusic { get { return VolumeMusicProperty.GetValue(); }  set { VolumeMusicProperty.SetValue(value); } }
    #endregion

    #region Quality
    public Property<float> QualityProperty { get { return _privateQualityProperty; } } 
    public float Quality { get { return QualityProperty.GetValue(); }  set { QualityProperty.SetValue(value); } }
    #endregion
}
