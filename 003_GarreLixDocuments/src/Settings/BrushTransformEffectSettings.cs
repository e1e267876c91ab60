/*
 * Holds editable, data-contract-serialized settings for WPF transforms, brushes, bitmap effects
 * and two text settings types, and turns them into live WPF objects. Most values are nullable, and
 * null means unset. When a value is unset, Create methods use a fixed fallback or leave the WPF
 * default, and Update methods skip that property. Brush settings are applied through a chain of
 * Update overrides, and each override calls its base first. So opacity is set before tile or
 * gradient values, and the image is loaded last. The text settings pair CloneTextSettings, which
 * makes a new instance of the same type, with Clone(source), which copies values into an existing
 * instance.
 */
#pragma warning disable 1591
using GarreLix.Xml;

namespace GarreLix.Documents.Settings {
    
    
    /// <summary>
    /// Base for transform settings. Each subclass builds a WPF Transform from its own values in
    /// Create.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="TransformParams")]
    [GarreLix.UIControls.PropertyGridExpandAttribute()]
    public abstract class TransformParams : GarreLix.UIControls.SettingsBase {
        
        /// <summary>
        /// Nullable, so an unset value stays distinct from zero. The subclass Clone methods copy it
        /// along with their own values.
        /// </summary>
        private System.Nullable<int> order;
        
        /// <summary>
        /// The overrides shown here return a new Transform on each call, built from the current
        /// values.
        /// </summary>
        public abstract System.Windows.Media.Transform Create();
        
        [GarreLix.UIControls.PropertyGridMemberAttribute(Category="[res:]Parameters_", DisplayName="[res:]__254907416")]
        [System.Runtime.Serialization.DataMemberAttribute(Name="Order")]
        public System.Nullable<int> Order {
            get {
                return this.order;
            }
            set {
                this.order = value;
            }
        }
    }
    
    /// <summary>
    /// Rotation settings. Create turns an unset angle or centre into 0, so an empty instance gives
    /// a rotation of 0 degrees about the origin.
    /// </summary>
    [GarreLix.UIControls.PropertyGridExpandAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="RotationTransformParams")]
    public class RotationTransformParams : TransformParams {

        /// <summary>
        /// All three values start as null, which means not set.
        /// </summary>
        private System.Nullable<double> angle = default(System.Nullable<double>);

        private System.Nullable<double> centerX = default(System.Nullable<double>);

        private System.Nullable<double> centerY = default(System.Nullable<double>);
        
        public override string DisplayName {
            get {
                return GarreLix.Documents.Properties.Resources.__1089776540;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Name="Angle")]
        [GarreLix.UIControls.PropertyGridMemberAttribute(Category="[res:]Parameters_", DisplayName="[res:]_1221714848")]
        public System.Nullable<double> Angle {
            get {
                return this.angle;
            }
            set {
                this.angle = value;
            }
        }
        
        [GarreLix.UIControls.PropertyGridMemberAttribute(Category="[res:]Parameters_", DisplayName="[res:]__1131168300")]
        [System.Runtime.Serialization.DataMemberAttribute(Name="CenterX")]
        public System.Nullable<double> CenterX {
            get {
                return this.centerX;
            }
            set {
                this.centerX = value;
            }
        }
        
        [GarreLix.UIControls.PropertyGridMemberAttribute(Category="[res:]Parameters_", DisplayName="[res:]_402602387")]
        [System.Runtime.Serialization.DataMemberAttribute(Name="CenterY")]
        public System.Nullable<double> CenterY {
            get {
                return this.centerY;
            }
            set {
                this.centerY = value;
            }
        }
        
        /// <summary>
        /// Copies every value, Order included, into a new instance. All of them are nullable value
        /// types, so the copy shares nothing with the source.
        /// </summary>
        public override GarreLix.UIControls.SettingsBase Clone() {
            return new RotationTransformParams() {
                    Order = this.Order,
                    Angle = this.Angle,
                    CenterX = this.CenterX,
                    CenterY = this.CenterY};
        }
        
        /// <summary>
        /// Example: Angle 45 with both centres unset gives a RotateTransform of 45 degrees about
        /// (0,0), not about the middle of the element.
        /// </summary>
        public override System.Windows.Media.Transform Create() {
            return new System.Windows.Media.RotateTransform() {
                    Angle = (this.Angle.HasValue ? this.Angle.Value : 0),
                    CenterX = (this.CenterX.HasValue ? this.CenterX.Value : 0),
                    CenterY = (this.CenterY.HasValue ? this.CenterY.Value : 0)};
        }
    }
    
    /// <summary>
    /// Base for brush settings. Create builds a new brush, and Update writes values onto an
    /// existing one. Every override of Update calls this one first.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="BrushProperties")]
    [GarreLix.UIControls.PropertyGridExpandAttribute()]
    public abstract class BrushProperties : GarreLix.UIControls.SettingsBase {

        /// <summary>
        /// Null means unset, and Update then uses 1, which is fully opaque.
        /// </summary>
        private System.Nullable<double> opacity = default(System.Nullable<double>);
        
        /// <summary>
        /// The override shown in this file builds a new brush and fills it through the Update
        /// chain.
        /// </summary>
        public abstract System.Windows.Media.Brush Create();
        
        public override string DisplayName {
            get {
                return GarreLix.Documents.Properties.Resources._1317561619;
            }
        }
        
        [GarreLix.UIControls.PropertyGridMemberAttribute(Category="[res:]_685876195", DisplayName="[res:]_780138022")]
        [System.Runtime.Serialization.DataMemberAttribute(Name="Opacity")]
        public System.Nullable<double> Opacity {
            get {
                return this.opacity;
            }
            set {
                this.opacity = value;
            }
        }
        
        /// <summary>
        /// Always assigns Opacity, even when it is unset. Applying these settings onto a brush
        /// therefore sets any earlier opacity back to 1 unless a value is given.
        /// </summary>
        public virtual void Update(System.Windows.Media.Brush brush) {
            brush.Opacity = (this.Opacity.HasValue ? this.Opacity.Value : 1);
        }
    }
    
    /// <summary>
    /// Adds TileBrush layout values. Unlike Opacity, each value is applied only when set, so unset
    /// ones keep whatever the target brush already has.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="TileBrushProperties")]
    [GarreLix.UIControls.PropertyGridExpandAttribute()]
    public abstract class TileBrushProperties : BrushProperties {

        /// <summary>
        /// Null leaves the brush's own units unchanged in Update.
        /// </summary>
        private System.Nullable<System.Windows.Media.BrushMappingMode> viewportUnits = default(System.Nullable<System.Windows.Media.BrushMappingMode>);

        private System.Nullable<System.Windows.Media.BrushMappingMode> viewboxUnits = default(System.Nullable<System.Windows.Media.BrushMappingMode>);

        /// <summary>
        /// Null means no viewport is applied. The property grid allows clearing it back to null.
        /// </summary>
        private RectSettings viewport = null;

        private RectSettings viewbox = null;

        private System.Nullable<System.Windows.Media.Stretch> stretch = default(System.Nullable<System.Windows.Media.Stretch>);

        private System.Nullable<System.Windows.Media.TileMode> tileMode = default(System.Nullable<System.Windows.Media.TileMode>);

        private System.Nullable<System.Windows.Media.AlignmentX> alignmentX = default(System.Nullable<System.Windows.Media.AlignmentX>);

        private System.Nullable<System.Windows.Media.AlignmentY> alignmentY = default(System.Nullable<System.Windows.Media.AlignmentY>);
        
        public override string DisplayName {
            get {
                return GarreLix.Documents.Properties.Resources.__410428583;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Name="ViewportUnits")]
        [GarreLix.UIControls.PropertyGridMemberAttribute(Category="[res:]TileBrush_", DisplayName="[res:]_932841825", EnumValues="Absolute,RelativeToBoundingBox")]
        public System.Nullable<System.Windows.Media.BrushMappingMode> ViewportUnits {
            get {
                return this.viewportUnits;
            }
            set {
                this.viewportUnits = value;
            }
        }
        
        [GarreLix.UIControls.PropertyGridMemberAttribute(Category="[res:]TileBrush_", DisplayName="[res:]_711864845", EnumValues="Absolute,RelativeToBoundingBox")]
        [System.Runtime.Serialization.DataMemberAttribute(Name="ViewboxUnits")]
        public System.Nullable<System.Windows.Media.BrushMappingMode> ViewboxUnits {
            get {
                return this.viewboxUnits;
            }
            set {
                this.viewboxUnits = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Name="Viewport")]
        [GarreLix.UIControls.PropertyGridMemberAttribute(Category="[res:]TileBrush_", DisplayName="[res:]__1345147930", ChildrenExpandable=true, AllowNull=true)]
        public RectSettings Viewport {
            get {
                return this.viewport;
            }
            set {
                this.viewport = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Name="Viewbox")]
        [GarreLix.UIControls.PropertyGridMemberAttribute(Category="[res:]TileBrush_", DisplayName="[res:]_1657629210", ChildrenExpandable=true, AllowNull=true)]
        public RectSettings Viewbox {
            get {
                return this.viewbox;
            }
            set {
                this.viewbox = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Name="Stretch")]
        [GarreLix.UIControls.PropertyGridMemberAttribute(Category="[res:]TileBrush_", DisplayName="[res:]__967393486", EnumValues="None,Fill,Uniform,UniformToFill")]
        public System.Nullable<System.Windows.Media.Stretch> Stretch {
            get {
                return this.stretch;
            }
            set {
                this.stretch = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Name="TileMode")]
        [GarreLix.UIControls.PropertyGridMemberAttribute(Category="[res:]TileBrush_", DisplayName="[res:]__36715891", EnumValues="None,FlipX,FlipY,FlipXY,Tile")]
        public System.Nullable<System.Windows.Media.TileMode> TileMode {
            get {
                return this.tileMode;
            }
            set {
                this.tileMode = value;
            }
        }
        
        [GarreLix.UIControls.PropertyGridMemberAttribute(Category="[res:]TileBrush_", DisplayName="[res:]__260945512", EnumValues="Left,Center,Right")]
        [System.Runtime.Serialization.DataMemberAttribute(Name="AlignmentX")]
        public System.Nullable<System.Windows.Media.AlignmentX> AlignmentX {
            get {
                return this.alignmentX;
            }
            set {
                this.alignmentX = value;
            }
        }
        
        [GarreLix.UIControls.PropertyGridMemberAttribute(Category="[res:]TileBrush_", DisplayName="[res:]_1686605416", EnumValues="Top,Center,Bottom")]
        [System.Runtime.Serialization.DataMemberAttribute(Name="AlignmentY")]
        public System.Nullable<System.Windows.Media.AlignmentY> AlignmentY {
            get {
                return this.alignmentY;
            }
            set {
                this.alignmentY = value;
            }
        }
        
        /// <summary>
        /// Runs the base step first, so Opacity is always set. Tile values are written only if the
        /// target really is a TileBrush; for any other brush type only the opacity changes.
        /// </summary>
        public override void Update(System.Windows.Media.Brush brush) {
            base.Update(brush);
            if ((brush is System.Windows.Media.TileBrush)) {
                System.Windows.Media.TileBrush tileBrush = (brush as System.Windows.Media.TileBrush);
                if (this.ViewportUnits.HasValue) {
                    tileBrush.ViewportUnits = this.ViewportUnits.Value;
                }
                if (this.ViewboxUnits.HasValue) {
                    tileBrush.ViewboxUnits = this.ViewboxUnits.Value;
                }
                // Viewport and Viewbox are Rect structs, so the value from RectSettings.Create is
                // stored by value. Later edits to the settings reach the brush only on the next
                // Update.
                if ((this.Viewport != null)) {
                    tileBrush.Viewport = this.Viewport.Create();
                }
                if ((this.Viewbox != null)) {
                    tileBrush.Viewbox = this.Viewbox.Create();
                }
                if (this.Stretch.HasValue) {
                    tileBrush.Stretch = this.Stretch.Value;
                }
                if (this.TileMode.HasValue) {
                    tileBrush.TileMode = this.TileMode.Value;
                }
                if (this.AlignmentX.HasValue) {
                    tileBrush.AlignmentX = this.AlignmentX.Value;
                }
                if (this.AlignmentY.HasValue) {
                    tileBrush.AlignmentY = this.AlignmentY.Value;
                }
            }
        }
    }
    
    /// <summary>
    /// Image brush settings. Create builds an ImageBrush and runs the whole Update chain on it.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="ImageBrushProperties")]
    [GarreLix.UIControls.PropertyGridExpandAttribute()]
    public class ImageBrushProperties : TileBrushProperties {

        private string imageSource = null;
        
        public override string DisplayName {
            get {
                return GarreLix.Documents.Properties.Resources._1575699451;
            }
        }
        
        [GarreLix.UIControls.PropertyGridMemberAttribute(Category="[res:]ImageBrush_", DisplayName="[res:]_153427919", EditorKind=GarreLix.UIControls.PropertyEditorKind.FilePath)]
        [System.Runtime.Serialization.DataMemberAttribute(Name="ImageSource")]
        public string ImageSource {
            get {
                return this.imageSource;
            }
            set {
                this.imageSource = value;
            }
        }
        
        /// <summary>
        /// Copies every value into a new instance. Viewport and Viewbox hold RectSettings
        /// references, so the copy shares those two objects with the source instead of getting its
        /// own.
        /// </summary>
        public override GarreLix.UIControls.SettingsBase Clone() {
            ImageBrushProperties copy = new ImageBrushProperties();
            copy.Opacity = this.Opacity;
            copy.ImageSource = this.ImageSource;
            copy.ViewportUnits = this.ViewportUnits;
            copy.ViewboxUnits = this.ViewboxUnits;
            copy.Viewport = this.Viewport;
            copy.Viewbox = this.Viewbox;
            copy.Stretch = this.Stretch;
            copy.TileMode = this.TileMode;
            copy.AlignmentX = this.AlignmentX;
            copy.AlignmentY = this.AlignmentY;
            if ((this.ImageSource != null)) {
                copy.ImageSource = this.ImageSource;
            }
            return copy;
        }
        
        /// <summary>
        /// The brush is typed as Brush so that each Update override in the chain can check the
        /// runtime type. They handle opacity, then tile values, then the image.
        /// </summary>
        public override System.Windows.Media.Brush Create() {
            System.Windows.Media.Brush brush = new System.Windows.Media.ImageBrush();
            Update(brush);
            return brush;
        }
        
        /// <summary>
        /// Loads the image only when the brush is an ImageBrush and ImageSource is not null; the
        /// base steps still run in every case. If the load fails or is skipped, the brush keeps its
        /// existing ImageSource.
        /// </summary>
        public override void Update(System.Windows.Media.Brush brush) {
            base.Update(brush);
            if ((brush is System.Windows.Media.ImageBrush) && (this.ImageSource != null)) {
                System.Windows.Media.ImageBrush imageBrush = (brush as System.Windows.Media.ImageBrush);
                System.Uri imageUri;
                if ((this.ImageSource.ToLower().StartsWith("http://") != true)) {
                    string basePath;
                    // When DocumentSettings.Label is set, it is the base folder. Trailing
                    // backslashes are trimmed and exactly one is added, so C:\Docs and C:\Docs\\
                    // both give C:\Docs\. Without that final separator, URI resolution would drop
                    // the last folder name, and img/a.png would land under C:\ instead of
                    // C:\Docs\.
                    if ((GarreLix.Documents.DocumentSettings.Label != null)) {
                        basePath = (GarreLix.Documents.DocumentSettings.Label.TrimEnd(new char[] {
                                        '\\'}) + "\\");
                    }
                    else {
                        basePath = System.Reflection.Assembly.GetExecutingAssembly().CodeBase;
                        basePath = basePath.Substring(0, (basePath.LastIndexOf('/') + 1));
                    }
                    System.Uri baseUri = new System.Uri(basePath);
                    // Combining with the base URI resolves a relative path such as img/a.png under
                    // the base folder.
                    imageUri = new System.Uri(baseUri, this.ImageSource);
                }
                else {
                    imageUri = new System.Uri(this.ImageSource, System.UriKind.RelativeOrAbsolute);
                }
                // A URI that is not a file, such as a web address, is always attempted. A file URI
                // is loaded only if the file exists, so a missing local image is skipped without
                // an error.
                bool canLoad = ((imageUri.IsFile != true) 
                            || System.IO.File.Exists(imageUri.LocalPath));
                if (canLoad) {
                    // BeginInit and EndInit bracket the setup so that UriSource is in place before
                    // the image is initialised.
                    try {
                        System.Windows.Media.Imaging.BitmapImage bitmap = new System.Windows.Media.Imaging.BitmapImage();
                        bitmap.BeginInit();
                        bitmap.UriSource = imageUri;
                        bitmap.EndInit();
                        imageBrush.ImageSource = bitmap;
                    }
                    catch (System.Exception ex) {
                        // The exception is only written to debug output and is not rethrown.
                        // Update returns normally, and the brush keeps its earlier ImageSource.
                        System.Diagnostics.Debug.Write(ex.Message);
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// Base for bitmap effect settings. Each subclass builds a WPF BitmapEffect from its values in
    /// Create.
    /// </summary>
    [GarreLix.UIControls.PropertyGridExpandAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="BitmapEffectProperties")]
    public abstract class BitmapEffectProperties : GarreLix.UIControls.SettingsBase {

        /// <summary>
        /// Nullable like the Order on transform settings, and copied by the subclass Clone.
        /// </summary>
        private System.Nullable<int> order;
        
        /// <summary>
        /// The override shown in this file builds a new effect on each call.
        /// </summary>
        public abstract System.Windows.Media.Effects.BitmapEffect Create();
        
        [GarreLix.UIControls.PropertyGridMemberAttribute(Category="[res:]Parameters_", DisplayName="[res:]__254907416")]
        [System.Runtime.Serialization.DataMemberAttribute(Name="Order")]
        public System.Nullable<int> Order {
            get {
                return this.order;
            }
            set {
                this.order = value;
            }
        }
    }
    
    /// <summary>
    /// Bevel effect settings. Create sets only the values that are present, so unset ones keep the
    /// BevelBitmapEffect defaults.
    /// </summary>
    [GarreLix.UIControls.PropertyGridExpandAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="BevelBitmapEffectProperties")]
    public class BevelBitmapEffectProperties : BitmapEffectProperties {

        private System.Nullable<double> bevelWidth = default(System.Nullable<double>);

        private System.Nullable<double> relief = default(System.Nullable<double>);

        private System.Nullable<double> lightAngle = default(System.Nullable<double>);

        private System.Nullable<double> smoothness = default(System.Nullable<double>);

        private System.Nullable<System.Windows.Media.Effects.EdgeProfile> edgeProfile = default(System.Nullable<System.Windows.Media.Effects.EdgeProfile>);
        
        public override string DisplayName {
            get {
                return GarreLix.Documents.Properties.Resources._255156067;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Name="BevelWidth")]
        [GarreLix.UIControls.PropertyGridMemberAttribute(Category="[res:]Parameters_", DisplayName="BevelWidth")]
        public System.Nullable<double> BevelWidth {
            get {
                return this.bevelWidth;
            }
            set {
                this.bevelWidth = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Name="Relief")]
        [GarreLix.UIControls.PropertyGridMemberAttribute(Category="[res:]Parameters_", DisplayName="Relief")]
        public System.Nullable<double> Relief {
            get {
                return this.relief;
            }
            set {
                this.relief = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Name="LightAngle")]
        [GarreLix.UIControls.PropertyGridMemberAttribute(Category="[res:]Parameters_", DisplayName="LightAngle")]
        public System.Nullable<double> LightAngle {
            get {
                return this.lightAngle;
            }
            set {
                this.lightAngle = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Name="Smoothness")]
        [GarreLix.UIControls.PropertyGridMemberAttribute(Category="[res:]Parameters_", DisplayName="Smoothness")]
        public System.Nullable<double> Smoothness {
            get {
                return this.smoothness;
            }
            set {
                this.smoothness = value;
            }
        }
        
        [GarreLix.UIControls.PropertyGridMemberAttribute(Category="[res:]Parameters_", DisplayName="EdgeProfile", EnumValues="Linear,CurvedIn,CurvedOut,BulgedUp")]
        [System.Runtime.Serialization.DataMemberAttribute(Name="EdgeProfile")]
        public System.Nullable<System.Windows.Media.Effects.EdgeProfile> EdgeProfile {
            get {
                return this.edgeProfile;
            }
            set {
                this.edgeProfile = value;
            }
        }
        
        /// <summary>
        /// Copies every value, Order included, into a new instance. All of them are nullable value
        /// types, so nothing is shared.
        /// </summary>
        public override GarreLix.UIControls.SettingsBase Clone() {
            return new BevelBitmapEffectProperties() {
                    Order = this.Order,
                    BevelWidth = this.BevelWidth,
                    Relief = this.Relief,
                    LightAngle = this.LightAngle,
                    Smoothness = this.Smoothness,
                    EdgeProfile = this.EdgeProfile};
        }
        
        /// <summary>
        /// Example: with only Relief set to 0.5, the new effect gets Relief 0.5, and every other
        /// property stays at the effect's default.
        /// </summary>
        public override System.Windows.Media.Effects.BitmapEffect Create() {
            System.Windows.Media.Effects.BevelBitmapEffect effect = new System.Windows.Media.Effects.BevelBitmapEffect();
            if (this.BevelWidth.HasValue) {
                effect.BevelWidth = this.BevelWidth.Value;
            }
            if (this.EdgeProfile.HasValue) {
                effect.EdgeProfile = this.EdgeProfile.Value;
            }
            if (this.LightAngle.HasValue) {
                effect.LightAngle = this.LightAngle.Value;
            }
            if (this.Relief.HasValue) {
                effect.Relief = this.Relief.Value;
            }
            if (this.Smoothness.HasValue) {
                effect.Smoothness = this.Smoothness.Value;
            }
            return effect;
        }
    }
    
    /// <summary>
    /// Text settings that add a format string to InlineSettings. Equality and copying extend the
    /// base versions with that one field.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="IDHolderSettings")]
    [GarreLix.UIControls.PropertyGridExpandAttribute()]
    public class IdHolderSettings : InlineSettings {

        private string formatStr;
        
        public override string DisplayName {
            get {
                return GarreLix.Documents.Properties.Resources.__735536407;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Name="FormatStr")]
        [GarreLix.UIControls.PropertyGridMemberAttribute(Category="[res:]OutputStyle", DisplayName="[res:]Format")]
        public string FormatStr {
            get {
                return this.formatStr;
            }
            set {
                this.formatStr = value;
            }
        }
        
        /// <summary>
        /// Returns false when base equality fails or when other is not an IdHolderSettings.
        /// FormatStr is compared with string ==, an ordinal comparison under which two null formats
        /// count as equal.
        /// </summary>
        public override bool IsSameAs(TextSettings other) {
            if (((base.IsSameAs(other) != true) 
                        || ((other is IdHolderSettings) != true))) {
                return false;
            }
            IdHolderSettings otherSettings = (other as IdHolderSettings);
            return (otherSettings.FormatStr == this.FormatStr);
        }
        
        /// <summary>
        /// The new instance is created here and then filled through Clone(this). This keeps the
        /// copy's type as IdHolderSettings while reusing the base copying steps.
        /// </summary>
        public override TextSettings CloneTextSettings() {
            IdHolderSettings copy = new IdHolderSettings();
            copy.Clone(this);
            return copy;
        }
        
        /// <summary>
        /// Copies the base values first. FormatStr is copied only from another IdHolderSettings;
        /// from any other source, this instance keeps its own format.
        /// </summary>
        public override void Clone(TextSettings source) {
            base.Clone(source);
            if ((source is IdHolderSettings)) {
                IdHolderSettings sourceSettings = (source as IdHolderSettings);
                this.FormatStr = sourceSettings.FormatStr;
            }
        }
    }
    
    /// <summary>
    /// Section text settings with a title style, an optional body style and a list of XML
    /// namespaces. Clone and IsSameAs extend the base versions with all three.
    /// </summary>
    [GarreLix.UIControls.PropertyGridExpandAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="SectionSettings")]
    public class SectionSettings : LogicSectionSettings {

        /// <summary>
        /// Created on the first read of Title, so Title is never null for callers, Clone or
        /// IsSameAs.
        /// </summary>
        private BlockSettings title = null;
        
        /// <summary>
        /// Stays null until it is set. Null is a valid state of its own, and IsSameAs compares it
        /// as such.
        /// </summary>
        private LogicSectionSettings body = null;
        
        /// <summary>
        /// Created on the first read of XNameSpaces.
        /// </summary>
        private GarreLix.UIControls.DecorationList<GarreLix.UIControls.DecorationItem<XNameSpace>> xNameSpaces = null;
        
        public override string DisplayName {
            get {
                return GarreLix.Documents.Properties.Resources.Section;
            }
        }
        
        [GarreLix.UIControls.PropertyGridMemberAttribute(Category="[res:]Title/[res:]Style", DisplayName="[res:]Style")]
        [System.Runtime.Serialization.DataMemberAttribute(Name="Title")]
        public BlockSettings Title {
            get {
                if ((this.title == null)) {
                    this.title = new BlockSettings();
                }
                return this.title;
            }
            set {
                this.title = value;
            }
        }
        
        [GarreLix.UIControls.PropertyGridMemberAttribute(Category="[res:]__1880497796/[res:]Style", DisplayName="[res:]Style", ChildrenExpandable=true, AllowNull=true)]
        [System.Runtime.Serialization.DataMemberAttribute(Name="Body")]
        public LogicSectionSettings Body {
            get {
                return this.body;
            }
            set {
                this.body = value;
            }
        }
        
        [GarreLix.UIControls.PropertyGridListAttribute(PageSize=5)]
        [GarreLix.UIControls.PropertyGridMemberAttribute(Category="[res:]XNameSpace", DisplayName="[res:]List", ChildrenExpandable=true, AllowNull=true)]
        [System.Runtime.Serialization.DataMemberAttribute(Name="XNameSpaces")]
        public GarreLix.UIControls.DecorationList<GarreLix.UIControls.DecorationItem<XNameSpace>> XNameSpaces {
            get {
                if ((this.xNameSpaces == null)) {
                    this.xNameSpaces = new GarreLix.UIControls.DecorationList<GarreLix.UIControls.DecorationItem<XNameSpace>>();
                }
                return this.xNameSpaces;
            }
            set {
                this.xNameSpaces = value;
            }
        }
        
        /// <summary>
        /// Creates a SectionSettings and fills it through Clone, so the copy keeps this type.
        /// </summary>
        public override TextSettings CloneTextSettings() {
            SectionSettings copy = new SectionSettings();
            copy.Clone(this);
            return copy;
        }
        
        /// <summary>
        /// Body is deep-copied, keeping its own type, only when the source has one. A null
        /// source Body leaves this Body as it was, and it is not cleared.
        /// </summary>
        public override void Clone(TextSettings source) {
            base.Clone(source);
            if ((source is SectionSettings)) {
                SectionSettings sourceSettings = (source as SectionSettings);
                // Copies the source title into this Title in place, rather than replacing the
                // object. The getter creates this Title first if needed.
                this.Title.Clone(sourceSettings.Title);
                if ((sourceSettings.Body != null)) {
                    // CloneTextSettings makes a copy of the Body's own runtime type, and the cast
                    // back to LogicSectionSettings relies on that.
                    this.body = ((LogicSectionSettings)(sourceSettings.Body.CloneTextSettings()));
                }
                // The field, not the property, is tested, so cloning from a source whose list was
                // never read does not create one on it. Items are appended without clearing this
                // list first, so any namespaces already here are kept.
                if ((sourceSettings.xNameSpaces != null)) {
                    foreach (GarreLix.UIControls.DecorationItem<XNameSpace> item in sourceSettings.XNameSpaces) {
                        // Each namespace is rebuilt field by field, so the copy shares no
                        // XNameSpace objects with the source. The ToolTip is passed on as it is.
                        XNameSpace nameSpace = new XNameSpace();
                        nameSpace.Prefix = item.Value.Prefix;
                        nameSpace.NameSpaceUri = item.Value.NameSpaceUri;
                        nameSpace.Location = item.Value.Location;
                        this.XNameSpaces.Add(new GarreLix.UIControls.DecorationItem<XNameSpace>(nameSpace, item.ToolTip));
                    }
                }
            }
        }
        
        /// <summary>
        /// Checks, in order, base equality, type, Title, Body and then the namespace list, and
        /// returns false at the first difference.
        /// </summary>
        public override bool IsSameAs(TextSettings other) {
            if (((base.IsSameAs(other) != true) 
                        || ((other is SectionSettings) != true))) {
                return false;
            }
            SectionSettings otherSettings = (other as SectionSettings);
            if ((this.Title.IsSameAs(otherSettings.Title) != true)) {
                return false;
            }
            bool bodySame;
            // Example: if one Body is null and the other is set, the result is false. Two null
            // bodies count as equal, and two set bodies defer to Body.IsSameAs.
            if (((this.Body == null) != (otherSettings.Body == null))) {
                bodySame = false;
            }
            else {
                bodySame = ((this.Body == null) 
                            || this.Body.IsSameAs(otherSettings.Body));
            }
            if ((bodySame != true)) {
                return false;
            }
            // Reading XNameSpaces on both sides may create empty lists, so a list that was never
            // read and an empty list compare as equal.
            if ((this.XNameSpaces.Count != otherSettings.XNameSpaces.Count)) {
                return false;
            }
            // Namespaces are compared pairwise by index, so the same namespaces in a different
            // order count as different.
            for (int i = 0; (i < this.XNameSpaces.Count); i = (i + 1)) {
                XNameSpace thisNameSpace = this.XNameSpaces[i].Value;
                XNameSpace otherNameSpace = otherSettings.XNameSpaces[i].Value;
                if ((thisNameSpace.IsSameAs(otherNameSpace) != true)) {
                    return false;
                }
            }
            return true;
        }
        
        /// <summary>
        /// Only forwards to the base, so the section's title, body and namespaces add no attributes
        /// in this method.
        /// </summary>
        public override void WriteAttributes(System.IO.TextWriter writer, System.Collections.Generic.Dictionary<string, bool> written) {
            base.WriteAttributes(writer, written);
        }
    }
    
    /// <summary>
    /// Scale settings. Create turns an unset scale into 1 and an unset centre into 0, so an empty
    /// instance gives the identity scale.
    /// </summary>
    [GarreLix.UIControls.PropertyGridExpandAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="ScaleTransformParams")]
    public class ScaleTransformParams : TransformParams {

        private System.Nullable<double> scaleX = default(System.Nullable<double>);

        private System.Nullable<double> scaleY = default(System.Nullable<double>);

        private System.Nullable<double> centerX = default(System.Nullable<double>);

        private System.Nullable<double> centerY = default(System.Nullable<double>);
        
        public override string DisplayName {
            get {
                return GarreLix.Documents.Properties.Resources.__364261928;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Name="ScaleX")]
        [GarreLix.UIControls.PropertyGridMemberAttribute(Category="[res:]Parameters_", DisplayName="[res:]ScaleX")]
        public System.Nullable<double> ScaleX {
            get {
                return this.scaleX;
            }
            set {
                this.scaleX = value;
            }
        }
        
        [GarreLix.UIControls.PropertyGridMemberAttribute(Category="[res:]Parameters_", DisplayName="[res:]ScaleY")]
        [System.Runtime.Serialization.DataMemberAttribute(Name="ScaleY")]
        public System.Nullable<double> ScaleY {
            get {
                return this.scaleY;
            }
            set {
                this.scaleY = value;
            }
        }
        
        [GarreLix.UIControls.PropertyGridMemberAttribute(Category="[res:]Parameters_", DisplayName="[res:]CenterX")]
        [System.Runtime.Serialization.DataMemberAttribute(Name="CenterX")]
        public System.Nullable<double> CenterX {
            get {
                return this.centerX;
            }
            set {
                this.centerX = value;
            }
        }
        
        [GarreLix.UIControls.PropertyGridMemberAttribute(Category="[res:]Parameters_", DisplayName="[res:]CenterY")]
        [System.Runtime.Serialization.DataMemberAttribute(Name="CenterY")]
        public System.Nullable<double> CenterY {
            get {
                return this.centerY;
            }
            set {
                this.centerY = value;
            }
        }
        
        /// <summary>
        /// Copies every value, Order included, into a new instance.
        /// </summary>
        public override GarreLix.UIControls.SettingsBase Clone() {
            return new ScaleTransformParams() {
                    Order = this.Order,
                    ScaleX = this.ScaleX,
                    ScaleY = this.ScaleY,
                    CenterX = this.CenterX,
                    CenterY = this.CenterY};
        }
        
        /// <summary>
        /// Example: ScaleX 2 with everything else unset gives ScaleX 2 and ScaleY 1, centred at
        /// (0,0), which stretches horizontally only.
        /// </summary>
        public override System.Windows.Media.Transform Create() {
            return new System.Windows.Media.ScaleTransform() {
                    ScaleX = (this.ScaleX.HasValue ? this.ScaleX.Value : 1),
                    ScaleY = (this.ScaleY.HasValue ? this.ScaleY.Value : 1),
                    CenterX = (this.CenterX.HasValue ? this.CenterX.Value : 0),
                    CenterY = (this.CenterY.HasValue ? this.CenterY.Value : 0)};
        }
    }
    
    /// <summary>
    /// Gradient brush settings. Update applies interpolation mode, mapping mode, spread method and
    /// stops onto any GradientBrush.
    /// </summary>
    [GarreLix.UIControls.PropertyGridExpandAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="GradientBrushProperties")]
    public abstract class GradientBrushProperties : BrushProperties {
        
        private System.Nullable<System.Windows.Media.ColorInterpolationMode> colorInterpolationMode = default(System.Nullable<System.Windows.Media.ColorInterpolationMode>);
        
        private System.Nullable<System.Windows.Media.BrushMappingMode> mappingMode = default(System.Nullable<System.Windows.Media.BrushMappingMode>);
        
        private System.Nullable<System.Windows.Media.GradientSpreadMethod> spreadMethod = default(System.Nullable<System.Windows.Media.GradientSpreadMethod>);
        
        /// <summary>
        /// Created empty on the first read, so Update can read Count without a null check.
        /// </summary>
        private GarreLix.UIControls.DecorationList<GarreLix.UIControls.DecorationItem<GradientStopSettings>> gradientStops = null;
        
        public override string DisplayName {
            get {
                return GarreLix.Documents.Properties.Resources._1094293635;
            }
        }
        
        [GarreLix.UIControls.PropertyGridMemberAttribute(Category="[res:]GradientBrush_", DisplayName="[res:]__1446874846", EnumValues="ScRgbLinearInterpolation,SRgbLinearInterpolation")]
        [System.Runtime.Serialization.DataMemberAttribute(Name="ColorInterpolationMode")]
        public System.Nullable<System.Windows.Media.ColorInterpolationMode> ColorInterpolationMode {
            get {
                return this.colorInterpolationMode;
            }
            set {
                this.colorInterpolationMode = value;
            }
        }
        
        [GarreLix.UIControls.PropertyGridMemberAttribute(Category="[res:]GradientBrush_", DisplayName="[res:]_1447370780", EnumValues="Absolute,RelativeToBoundingBox")]
        [System.Runtime.Serialization.DataMemberAttribute(Name="MappingMode")]
        public System.Nullable<System.Windows.Media.BrushMappingMode> MappingMode {
            get {
                return this.mappingMode;
            }
            set {
                this.mappingMode = value;
            }
        }
        
        [GarreLix.UIControls.PropertyGridMemberAttribute(Category="[res:]GradientBrush_", DisplayName="[res:]_1972249928", EnumValues="Pad,Reflect,Repeat")]
        [System.Runtime.Serialization.DataMemberAttribute(Name="SpreadMethod")]
        public System.Nullable<System.Windows.Media.GradientSpreadMethod> SpreadMethod {
            get {
                return this.spreadMethod;
            }
            set {
                this.spreadMethod = value;
            }
        }
        
        [GarreLix.UIControls.PropertyGridMemberAttribute(Category="[res:]GradientBrush_", DisplayName="[res:]_1714491412", ChildrenExpandable=true, AllowNull=true)]
        [System.Runtime.Serialization.DataMemberAttribute(Name="GradientStops")]
        public GarreLix.UIControls.DecorationList<GarreLix.UIControls.DecorationItem<GradientStopSettings>> GradientStops {
            get {
                if ((this.gradientStops == null)) {
                    this.gradientStops = new GarreLix.UIControls.DecorationList<GarreLix.UIControls.DecorationItem<GradientStopSettings>>();
                }
                return this.gradientStops;
            }
            set {
                this.gradientStops = value;
            }
        }
        
        /// <summary>
        /// Runs the base step first, so Opacity is always set. The three enum values are applied
        /// only when present.
        /// </summary>
        public override void Update(System.Windows.Media.Brush brush) {
            base.Update(brush);
            if ((brush is System.Windows.Media.GradientBrush)) {
                System.Windows.Media.GradientBrush gradientBrush = (brush as System.Windows.Media.GradientBrush);
                if (this.ColorInterpolationMode.HasValue) {
                    gradientBrush.ColorInterpolationMode = this.ColorInterpolationMode.Value;
                }
                if (this.MappingMode.HasValue) {
                    gradientBrush.MappingMode = this.MappingMode.Value;
                }
                if (this.SpreadMethod.HasValue) {
                    gradientBrush.SpreadMethod = this.SpreadMethod.Value;
                }
                // Stops are appended to the brush's existing collection rather than replacing it.
                // On a fresh brush, the result holds exactly these stops in list order.
                if ((this.GradientStops.Count > 0)) {
                    foreach (GarreLix.UIControls.DecorationItem<GradientStopSettings> item in this.GradientStops) {
                        GradientStopSettings stopSettings = item.Value;
                        System.Windows.Media.GradientStop stop = new System.Windows.Media.GradientStop();
                        // A new WPF Color is built from the stored A, R, G and B channels. An
                        // unset Offset becomes 0, the start of the gradient.
                        stop.Color = System.Windows.Media.Color.FromArgb(stopSettings.Color.A, stopSettings.Color.R, stopSettings.Color.G, stopSettings.Color.B);
                        stop.Offset = (stopSettings.Offset.HasValue ? stopSettings.Offset.Value : 0);
                        gradientBrush.GradientStops.Add(stop);
                    }
                }
            }
        }
    }
}

#pragma warning restore 1591
