namespace GarreLix.Documents.Properties {
	/// <summary>
	/// The keys that the code of 003/004 reads and that Resources.cs does not list (004's copy of
	/// this class, Resources.Designer.cs, names the hashed ones); the strings are in Resources.resx.
	/// </summary>
	public partial class Resources {

		public static string AnchoredBlockSettings {
			get {
				return ResourceManager.GetString("AnchoredBlockSettings", resourceCulture);
			}
		}

		public static string BevelBitmapEffect {
			get {
				return ResourceManager.GetString("BevelBitmapEffect", resourceCulture);
			}
		}

		public static string Block {
			get {
				return ResourceManager.GetString("Block", resourceCulture);
			}
		}

		public static string BrushesCategoryDrawingBrushes_DrawingBrush {
			get {
				return ResourceManager.GetString("BrushesCategoryDrawingBrushes_DrawingBrush", resourceCulture);
			}
		}

		public static string DropShadow {
			get {
				return ResourceManager.GetString("DropShadow", resourceCulture);
			}
		}

		public static string Footnote {
			get {
				return ResourceManager.GetString("Footnote", resourceCulture);
			}
		}

		public static string Geometries_EllipseGeometry {
			get {
				return ResourceManager.GetString("Geometries_EllipseGeometry", resourceCulture);
			}
		}

		public static string GeometryProperties {
			get {
				return ResourceManager.GetString("GeometryProperties", resourceCulture);
			}
		}

		public static string IdHolder {
			get {
				return ResourceManager.GetString("IdHolder", resourceCulture);
			}
		}

		public static string IdParagraph {
			get {
				return ResourceManager.GetString("IdParagraph", resourceCulture);
			}
		}

		public static string MsgDocSearchDeny {
			get {
				return ResourceManager.GetString("MsgDocSearchDeny", resourceCulture);
			}
		}

		public static string MsgPrintJobCaption {
			get {
				return ResourceManager.GetString("MsgPrintJobCaption", resourceCulture);
			}
		}

		public static string MsgStatus {
			get {
				return ResourceManager.GetString("MsgStatus", resourceCulture);
			}
		}

		public static string OneChar {
			get {
				return ResourceManager.GetString("OneChar", resourceCulture);
			}
		}

		public static string OuterGlow {
			get {
				return ResourceManager.GetString("OuterGlow", resourceCulture);
			}
		}

		public static string ParagraphContent {
			get {
				return ResourceManager.GetString("ParagraphContent", resourceCulture);
			}
		}

		public static string PathFigureProperties_ {
			get {
				return ResourceManager.GetString("PathFigureProperties_", resourceCulture);
			}
		}

		public static string PathGeometryProperties {
			get {
				return ResourceManager.GetString("PathGeometryProperties", resourceCulture);
			}
		}

		public static string PropagateChangesPrompt {
			get {
				return ResourceManager.GetString("PropagateChangesPrompt", resourceCulture);
			}
		}

		public static string RectangleGeometry {
			get {
				return ResourceManager.GetString("RectangleGeometry", resourceCulture);
			}
		}

		public static string SelectOnePathMessage {
			get {
				return ResourceManager.GetString("SelectOnePathMessage", resourceCulture);
			}
		}

		public static string Skew {
			get {
				return ResourceManager.GetString("Skew", resourceCulture);
			}
		}

		public static string TGname {
			get {
				return ResourceManager.GetString("TGname", resourceCulture);
			}
		}

		public static string TInames {
			get {
				return ResourceManager.GetString("TInames", resourceCulture);
			}
		}

		public static string TableCell {
			get {
				return ResourceManager.GetString("TableCell", resourceCulture);
			}
		}

		public static string TitleDocSchemaView {
			get {
				return ResourceManager.GetString("TitleDocSchemaView", resourceCulture);
			}
		}

		public static string TransformGroups_MatrixTransform {
			get {
				return ResourceManager.GetString("TransformGroups_MatrixTransform", resourceCulture);
			}
		}

		public static string UngroupedLogicSection {
			get {
				return ResourceManager.GetString("UngroupedLogicSection", resourceCulture);
			}
		}

		public static string _1006862938 {
			get {
				return ResourceManager.GetString("_1006862938", resourceCulture);
			}
		}

		public static string _1010154222 {
			get {
				return ResourceManager.GetString("_1010154222", resourceCulture);
			}
		}

		public static string _1033964323 {
			get {
				return ResourceManager.GetString("_1033964323", resourceCulture);
			}
		}

		public static string _1085200418 {
			get {
				return ResourceManager.GetString("_1085200418", resourceCulture);
			}
		}

		public static string _1094293635 {
			get {
				return ResourceManager.GetString("_1094293635", resourceCulture);
			}
		}

		public static string _1125125365 {
			get {
				return ResourceManager.GetString("_1125125365", resourceCulture);
			}
		}

		public static string _1159723023 {
			get {
				return ResourceManager.GetString("_1159723023", resourceCulture);
			}
		}

		public static string _1165664360 {
			get {
				return ResourceManager.GetString("_1165664360", resourceCulture);
			}
		}

		public static string _1190989249 {
			get {
				return ResourceManager.GetString("_1190989249", resourceCulture);
			}
		}

		public static string _1204811619 {
			get {
				return ResourceManager.GetString("_1204811619", resourceCulture);
			}
		}

		public static string _1220305046 {
			get {
				return ResourceManager.GetString("_1220305046", resourceCulture);
			}
		}

		public static string _1264025920 {
			get {
				return ResourceManager.GetString("_1264025920", resourceCulture);
			}
		}

		public static string _1317561619 {
			get {
				return ResourceManager.GetString("_1317561619", resourceCulture);
			}
		}

		public static string _1352244847 {
			get {
				return ResourceManager.GetString("_1352244847", resourceCulture);
			}
		}

		public static string _1364491156 {
			get {
				return ResourceManager.GetString("_1364491156", resourceCulture);
			}
		}

		public static string _1387381741 {
			get {
				return ResourceManager.GetString("_1387381741", resourceCulture);
			}
		}

		public static string _1407539494 {
			get {
				return ResourceManager.GetString("_1407539494", resourceCulture);
			}
		}

		public static string _1452666387 {
			get {
				return ResourceManager.GetString("_1452666387", resourceCulture);
			}
		}

		public static string _1502559223 {
			get {
				return ResourceManager.GetString("_1502559223", resourceCulture);
			}
		}

		public static string _1506771584 {
			get {
				return ResourceManager.GetString("_1506771584", resourceCulture);
			}
		}

		public static string _1551141324 {
			get {
				return ResourceManager.GetString("_1551141324", resourceCulture);
			}
		}

		public static string _1571005010 {
			get {
				return ResourceManager.GetString("_1571005010", resourceCulture);
			}
		}

		public static string _1575699451 {
			get {
				return ResourceManager.GetString("_1575699451", resourceCulture);
			}
		}

		public static string _1582452978 {
			get {
				return ResourceManager.GetString("_1582452978", resourceCulture);
			}
		}

		public static string _1602611500 {
			get {
				return ResourceManager.GetString("_1602611500", resourceCulture);
			}
		}

		public static string _1607855736 {
			get {
				return ResourceManager.GetString("_1607855736", resourceCulture);
			}
		}

		public static string _1625023823 {
			get {
				return ResourceManager.GetString("_1625023823", resourceCulture);
			}
		}

		public static string _1647304825 {
			get {
				return ResourceManager.GetString("_1647304825", resourceCulture);
			}
		}

		public static string _1647838760 {
			get {
				return ResourceManager.GetString("_1647838760", resourceCulture);
			}
		}

		public static string _1683069806 {
			get {
				return ResourceManager.GetString("_1683069806", resourceCulture);
			}
		}

		public static string _1699606637 {
			get {
				return ResourceManager.GetString("_1699606637", resourceCulture);
			}
		}

		public static string _1775728934 {
			get {
				return ResourceManager.GetString("_1775728934", resourceCulture);
			}
		}

		public static string _1776456359 {
			get {
				return ResourceManager.GetString("_1776456359", resourceCulture);
			}
		}

		public static string _1789033430 {
			get {
				return ResourceManager.GetString("_1789033430", resourceCulture);
			}
		}

		public static string _1816514090 {
			get {
				return ResourceManager.GetString("_1816514090", resourceCulture);
			}
		}

		public static string _1866978388 {
			get {
				return ResourceManager.GetString("_1866978388", resourceCulture);
			}
		}

		public static string _1919234265 {
			get {
				return ResourceManager.GetString("_1919234265", resourceCulture);
			}
		}

		public static string _1970692020 {
			get {
				return ResourceManager.GetString("_1970692020", resourceCulture);
			}
		}

		public static string _1976398400 {
			get {
				return ResourceManager.GetString("_1976398400", resourceCulture);
			}
		}

		public static string _1997454829 {
			get {
				return ResourceManager.GetString("_1997454829", resourceCulture);
			}
		}

		public static string _2026843106 {
			get {
				return ResourceManager.GetString("_2026843106", resourceCulture);
			}
		}

		public static string _2032535691 {
			get {
				return ResourceManager.GetString("_2032535691", resourceCulture);
			}
		}

		public static string _2040023857 {
			get {
				return ResourceManager.GetString("_2040023857", resourceCulture);
			}
		}

		public static string _2044007078 {
			get {
				return ResourceManager.GetString("_2044007078", resourceCulture);
			}
		}

		public static string _255156067 {
			get {
				return ResourceManager.GetString("_255156067", resourceCulture);
			}
		}

		public static string _298666181 {
			get {
				return ResourceManager.GetString("_298666181", resourceCulture);
			}
		}

		public static string _310313475 {
			get {
				return ResourceManager.GetString("_310313475", resourceCulture);
			}
		}

		public static string _361155496 {
			get {
				return ResourceManager.GetString("_361155496", resourceCulture);
			}
		}

		public static string _377156944 {
			get {
				return ResourceManager.GetString("_377156944", resourceCulture);
			}
		}

		public static string _378564074 {
			get {
				return ResourceManager.GetString("_378564074", resourceCulture);
			}
		}

		public static string _519468485 {
			get {
				return ResourceManager.GetString("_519468485", resourceCulture);
			}
		}

		public static string _542114566 {
			get {
				return ResourceManager.GetString("_542114566", resourceCulture);
			}
		}

		public static string _55063716 {
			get {
				return ResourceManager.GetString("_55063716", resourceCulture);
			}
		}

		public static string _551025441 {
			get {
				return ResourceManager.GetString("_551025441", resourceCulture);
			}
		}

		public static string _55167648 {
			get {
				return ResourceManager.GetString("_55167648", resourceCulture);
			}
		}

		public static string _560925771 {
			get {
				return ResourceManager.GetString("_560925771", resourceCulture);
			}
		}

		public static string _583112779 {
			get {
				return ResourceManager.GetString("_583112779", resourceCulture);
			}
		}

		public static string _593016984 {
			get {
				return ResourceManager.GetString("_593016984", resourceCulture);
			}
		}

		public static string _598923538 {
			get {
				return ResourceManager.GetString("_598923538", resourceCulture);
			}
		}

		public static string _640779039 {
			get {
				return ResourceManager.GetString("_640779039", resourceCulture);
			}
		}

		public static string _647764974 {
			get {
				return ResourceManager.GetString("_647764974", resourceCulture);
			}
		}

		public static string _696502213 {
			get {
				return ResourceManager.GetString("_696502213", resourceCulture);
			}
		}

		public static string _714740884 {
			get {
				return ResourceManager.GetString("_714740884", resourceCulture);
			}
		}

		public static string _810694162 {
			get {
				return ResourceManager.GetString("_810694162", resourceCulture);
			}
		}

		public static string _840930165 {
			get {
				return ResourceManager.GetString("_840930165", resourceCulture);
			}
		}

		public static string _908989694 {
			get {
				return ResourceManager.GetString("_908989694", resourceCulture);
			}
		}

		public static string _931178313 {
			get {
				return ResourceManager.GetString("_931178313", resourceCulture);
			}
		}

		public static string _933678424 {
			get {
				return ResourceManager.GetString("_933678424", resourceCulture);
			}
		}

		public static string _98980328 {
			get {
				return ResourceManager.GetString("_98980328", resourceCulture);
			}
		}

		public static string _995695895 {
			get {
				return ResourceManager.GetString("_995695895", resourceCulture);
			}
		}

		public static string _Already_Load__Linked_Control_Undefined {
			get {
				return ResourceManager.GetString("_Already_Load__Linked_Control_Undefined", resourceCulture);
			}
		}

		public static string __1018659493 {
			get {
				return ResourceManager.GetString("__1018659493", resourceCulture);
			}
		}

		public static string __103455793 {
			get {
				return ResourceManager.GetString("__103455793", resourceCulture);
			}
		}

		public static string __1038105886 {
			get {
				return ResourceManager.GetString("__1038105886", resourceCulture);
			}
		}

		public static string __1089776540 {
			get {
				return ResourceManager.GetString("__1089776540", resourceCulture);
			}
		}

		public static string __1145921482 {
			get {
				return ResourceManager.GetString("__1145921482", resourceCulture);
			}
		}

		public static string __1154668031 {
			get {
				return ResourceManager.GetString("__1154668031", resourceCulture);
			}
		}

		public static string __116355983 {
			get {
				return ResourceManager.GetString("__116355983", resourceCulture);
			}
		}

		public static string __1186562430 {
			get {
				return ResourceManager.GetString("__1186562430", resourceCulture);
			}
		}

		public static string __1205461123 {
			get {
				return ResourceManager.GetString("__1205461123", resourceCulture);
			}
		}

		public static string __125948102 {
			get {
				return ResourceManager.GetString("__125948102", resourceCulture);
			}
		}

		public static string __1275787168 {
			get {
				return ResourceManager.GetString("__1275787168", resourceCulture);
			}
		}

		public static string __1314112147 {
			get {
				return ResourceManager.GetString("__1314112147", resourceCulture);
			}
		}

		public static string __1333259546 {
			get {
				return ResourceManager.GetString("__1333259546", resourceCulture);
			}
		}

		public static string __1333891829 {
			get {
				return ResourceManager.GetString("__1333891829", resourceCulture);
			}
		}

		public static string __1350101758 {
			get {
				return ResourceManager.GetString("__1350101758", resourceCulture);
			}
		}

		public static string __1350543223 {
			get {
				return ResourceManager.GetString("__1350543223", resourceCulture);
			}
		}

		public static string __1370690071 {
			get {
				return ResourceManager.GetString("__1370690071", resourceCulture);
			}
		}

		public static string __1394954041 {
			get {
				return ResourceManager.GetString("__1394954041", resourceCulture);
			}
		}

		public static string __1411991006 {
			get {
				return ResourceManager.GetString("__1411991006", resourceCulture);
			}
		}

		public static string __1481124096 {
			get {
				return ResourceManager.GetString("__1481124096", resourceCulture);
			}
		}

		public static string __1610353974 {
			get {
				return ResourceManager.GetString("__1610353974", resourceCulture);
			}
		}

		public static string __1690039005 {
			get {
				return ResourceManager.GetString("__1690039005", resourceCulture);
			}
		}

		public static string __1730597844 {
			get {
				return ResourceManager.GetString("__1730597844", resourceCulture);
			}
		}

		public static string __1799642064 {
			get {
				return ResourceManager.GetString("__1799642064", resourceCulture);
			}
		}

		public static string __1843778984 {
			get {
				return ResourceManager.GetString("__1843778984", resourceCulture);
			}
		}

		public static string __1891836052 {
			get {
				return ResourceManager.GetString("__1891836052", resourceCulture);
			}
		}

		public static string __1907946471 {
			get {
				return ResourceManager.GetString("__1907946471", resourceCulture);
			}
		}

		public static string __1920063088 {
			get {
				return ResourceManager.GetString("__1920063088", resourceCulture);
			}
		}

		public static string __1935144123 {
			get {
				return ResourceManager.GetString("__1935144123", resourceCulture);
			}
		}

		public static string __1970684607 {
			get {
				return ResourceManager.GetString("__1970684607", resourceCulture);
			}
		}

		public static string __1990081756 {
			get {
				return ResourceManager.GetString("__1990081756", resourceCulture);
			}
		}

		public static string __2020274157 {
			get {
				return ResourceManager.GetString("__2020274157", resourceCulture);
			}
		}

		public static string __2026386834 {
			get {
				return ResourceManager.GetString("__2026386834", resourceCulture);
			}
		}

		public static string __2031391645 {
			get {
				return ResourceManager.GetString("__2031391645", resourceCulture);
			}
		}

		public static string __2051521541 {
			get {
				return ResourceManager.GetString("__2051521541", resourceCulture);
			}
		}

		public static string __2066862375 {
			get {
				return ResourceManager.GetString("__2066862375", resourceCulture);
			}
		}

		public static string __209277845 {
			get {
				return ResourceManager.GetString("__209277845", resourceCulture);
			}
		}

		public static string __2102065821 {
			get {
				return ResourceManager.GetString("__2102065821", resourceCulture);
			}
		}

		public static string __210549631 {
			get {
				return ResourceManager.GetString("__210549631", resourceCulture);
			}
		}

		public static string __226493593 {
			get {
				return ResourceManager.GetString("__226493593", resourceCulture);
			}
		}

		public static string __228475294 {
			get {
				return ResourceManager.GetString("__228475294", resourceCulture);
			}
		}

		public static string __230049954 {
			get {
				return ResourceManager.GetString("__230049954", resourceCulture);
			}
		}

		public static string __248255463 {
			get {
				return ResourceManager.GetString("__248255463", resourceCulture);
			}
		}

		public static string __290750091 {
			get {
				return ResourceManager.GetString("__290750091", resourceCulture);
			}
		}

		public static string __364261928 {
			get {
				return ResourceManager.GetString("__364261928", resourceCulture);
			}
		}

		public static string __397257472 {
			get {
				return ResourceManager.GetString("__397257472", resourceCulture);
			}
		}

		public static string __410428583 {
			get {
				return ResourceManager.GetString("__410428583", resourceCulture);
			}
		}

		public static string __421108756 {
			get {
				return ResourceManager.GetString("__421108756", resourceCulture);
			}
		}

		public static string __444644963 {
			get {
				return ResourceManager.GetString("__444644963", resourceCulture);
			}
		}

		public static string __444678573 {
			get {
				return ResourceManager.GetString("__444678573", resourceCulture);
			}
		}

		public static string __456342616 {
			get {
				return ResourceManager.GetString("__456342616", resourceCulture);
			}
		}

		public static string __534874814 {
			get {
				return ResourceManager.GetString("__534874814", resourceCulture);
			}
		}

		public static string __619532791 {
			get {
				return ResourceManager.GetString("__619532791", resourceCulture);
			}
		}

		public static string __644818100 {
			get {
				return ResourceManager.GetString("__644818100", resourceCulture);
			}
		}

		public static string __735536407 {
			get {
				return ResourceManager.GetString("__735536407", resourceCulture);
			}
		}

		public static string __795350097 {
			get {
				return ResourceManager.GetString("__795350097", resourceCulture);
			}
		}

		public static string __921603309 {
			get {
				return ResourceManager.GetString("__921603309", resourceCulture);
			}
		}

		public static string __951453635 {
			get {
				return ResourceManager.GetString("__951453635", resourceCulture);
			}
		}

		public static string _forDocument {
			get {
				return ResourceManager.GetString("_forDocument", resourceCulture);
			}
		}

		public static string _translateTransformParams {
			get {
				return ResourceManager.GetString("_translateTransformParams", resourceCulture);
			}
		}

		public static string msgArcSegment {
			get {
				return ResourceManager.GetString("msgArcSegment", resourceCulture);
			}
		}

		public static string msgFigure {
			get {
				return ResourceManager.GetString("msgFigure", resourceCulture);
			}
		}

		public static string msgPolyLineSegment {
			get {
				return ResourceManager.GetString("msgPolyLineSegment", resourceCulture);
			}
		}

		public static string msgTranslateTransform {
			get {
				return ResourceManager.GetString("msgTranslateTransform", resourceCulture);
			}
		}

		public static string penStyle {
			get {
				return ResourceManager.GetString("penStyle", resourceCulture);
			}
		}
	
		public static string GuidingLine_ {
			get {
				return ResourceManager.GetString("GuidingLine_", resourceCulture);
			}
		}
	}
}
