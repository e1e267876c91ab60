namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System.Collections.Generic;

	/// <summary>
	/// The Notify* raises that the entities of slots 17-37 call (RecordNN: NN even is the slot's [Table] class, as is NotifyRecords01,
	/// NN odd its [DataContract] twin, slot = 16 + (NN + 1) / 2). Each raises the static event of that slot,
	/// in the form of the RaiseRecordType* methods beside them.
	/// </summary>
	public partial class FileSystemVShellDataContext
	{
		public static void NotifyRecord03(ChangeItem02 entity) { if (CompiledQuery095 != null) CompiledQuery095(entity); }
		public static void NotifyRecord04(Record04 entity) { if (CompiledQuery096 != null) CompiledQuery096(entity); }
		public static void NotifyRecord05(QueryRow19 entity) { if (CompiledQuery100 != null) CompiledQuery100(entity); }
		public static void NotifyRecord06(ChangeItem27 entity) { if (CompiledQuery101 != null) CompiledQuery101(entity); }
		public static void NotifyRecord07(QueryRow20 entity) { if (CompiledQuery105 != null) CompiledQuery105(entity); }
		public static void NotifyRecord08(ChangeItem10 entity) { if (CompiledQuery106 != null) CompiledQuery106(entity); }
		public static void NotifyRecord09(ChangeItem28 entity) { if (CompiledQuery110 != null) CompiledQuery110(entity); }
		public static void NotifyRecord10(EntityItem13 entity) { if (CompiledQuery111 != null) CompiledQuery111(entity); }
		public static void NotifyRecord11(ChangeItem20 entity) { if (CompiledQuery115 != null) CompiledQuery115(entity); }
		public static void NotifyRecord12(Record12 entity) { if (CompiledQuery116 != null) CompiledQuery116(entity); }
		public static void NotifyRecord13(QueryRow23 entity) { if (CompiledQuery120 != null) CompiledQuery120(entity); }
		public static void NotifyRecord14(Record14 entity) { if (CompiledQuery121 != null) CompiledQuery121(entity); }
		public static void NotifyRecord15(QueryRow24 entity) { if (CompiledQuery125 != null) CompiledQuery125(entity); }
		public static void NotifyRecord16(EntityItem18 entity) { if (CompiledQuery126 != null) CompiledQuery126(entity); }
		public static void NotifyRecord17(QueryRow25 entity) { if (CompiledQuery130 != null) CompiledQuery130(entity); }
		public static void NotifyRecord18(Record18 entity) { if (CompiledQuery131 != null) CompiledQuery131(entity); }
		public static void NotifyRecord19(ChangeItem07 entity) { if (CompiledQuery135 != null) CompiledQuery135(entity); }
		public static void NotifyRecord20(ShareRecord entity) { if (CompiledQuery136 != null) CompiledQuery136(entity); }
		public static void NotifyRecord21(QueryRow27 entity) { if (CompiledQuery140 != null) CompiledQuery140(entity); }
		public static void NotifyRecord22(Record22 entity) { if (CompiledQuery141 != null) CompiledQuery141(entity); }
		public static void NotifyRecord23(QueryRow28 entity) { if (CompiledQuery145 != null) CompiledQuery145(entity); }
		public static void NotifyRecord24(Record24 entity) { if (CompiledQuery146 != null) CompiledQuery146(entity); }
		public static void NotifyRecord25(ChangeItem15 entity) { if (CompiledQuery150 != null) CompiledQuery150(entity); }
		public static void NotifyRecord26(Record26 entity) { if (CompiledQuery151 != null) CompiledQuery151(entity); }
		public static void NotifyRecord27(QueryRow30 entity) { if (CompiledQuery155 != null) CompiledQuery155(entity); }
		public static void NotifyRecord28(Record28 entity) { if (CompiledQuery156 != null) CompiledQuery156(entity); }
		public static void NotifyRecord29(EntityItem16 entity) { if (CompiledQuery160 != null) CompiledQuery160(entity); }
		public static void NotifyRecord30(Record30 entity) { if (CompiledQuery161 != null) CompiledQuery161(entity); }
		public static void NotifyRecord31(ChangeItem06 entity) { if (CompiledQuery165 != null) CompiledQuery165(entity); }
		public static void NotifyRecord32(Record32 entity) { if (CompiledQuery166 != null) CompiledQuery166(entity); }
		public static void NotifyRecord33(QueryRow33 entity) { if (CompiledQuery170 != null) CompiledQuery170(entity); }
		public static void NotifyRecord34(Record34 entity) { if (CompiledQuery171 != null) CompiledQuery171(entity); }
		public static void NotifyRecord35(ChangeItem09 entity) { if (CompiledQuery175 != null) CompiledQuery175(entity); }
		public static void NotifyRecord36(TagRecord entity) { if (CompiledQuery176 != null) CompiledQuery176(entity); }
		public static void NotifyRecord37(QueryRow35 entity) { if (CompiledQuery180 != null) CompiledQuery180(entity); }
		public static void NotifyRecord38(Record38 entity) { if (CompiledQuery181 != null) CompiledQuery181(entity); }
		public static void NotifyRecord39(ChangeItem29 entity) { if (CompiledQuery185 != null) CompiledQuery185(entity); }
		public static void NotifyRecord40(EntityItem02 entity) { if (CompiledQuery186 != null) CompiledQuery186(entity); }
		public static void NotifyRecord41(QueryRow37 entity) { if (CompiledQuery190 != null) CompiledQuery190(entity); }
		public static void NotifyRecord42(Record42 entity) { if (CompiledQuery191 != null) CompiledQuery191(entity); }
		public static void NotifyRecords01(ChangeSender sender, List<EntityItem14> entities, string message, out bool handled) { handled = CompiledQuery092 != null; if (handled) CompiledQuery092(sender, entities, message); }
		public static void NotifyRecords04(ChangeSender sender, List<Record04> entities, string message, out bool handled) { handled = CompiledQuery097 != null; if (handled) CompiledQuery097(sender, entities, message); }
		public static void NotifyRecords06(ChangeSender sender, List<ChangeItem27> entities, string message, out bool handled) { handled = CompiledQuery102 != null; if (handled) CompiledQuery102(sender, entities, message); }
		public static void NotifyRecords08(ChangeSender sender, List<ChangeItem10> entities, string message, out bool handled) { handled = CompiledQuery107 != null; if (handled) CompiledQuery107(sender, entities, message); }
		public static void NotifyRecords10(ChangeSender sender, List<EntityItem13> entities, string message, out bool handled) { handled = CompiledQuery112 != null; if (handled) CompiledQuery112(sender, entities, message); }
		public static void NotifyRecords12(ChangeSender sender, List<Record12> entities, string message, out bool handled) { handled = CompiledQuery117 != null; if (handled) CompiledQuery117(sender, entities, message); }
		public static void NotifyRecords14(ChangeSender sender, List<Record14> entities, string message, out bool handled) { handled = CompiledQuery122 != null; if (handled) CompiledQuery122(sender, entities, message); }
		public static void NotifyRecords16(ChangeSender sender, List<EntityItem18> entities, string message, out bool handled) { handled = CompiledQuery127 != null; if (handled) CompiledQuery127(sender, entities, message); }
		public static void NotifyRecords18(ChangeSender sender, List<Record18> entities, string message, out bool handled) { handled = CompiledQuery132 != null; if (handled) CompiledQuery132(sender, entities, message); }
		public static void NotifyRecords20(ChangeSender sender, List<ShareRecord> entities, string message, out bool handled) { handled = CompiledQuery137 != null; if (handled) CompiledQuery137(sender, entities, message); }
		public static void NotifyRecords22(ChangeSender sender, List<Record22> entities, string message, out bool handled) { handled = CompiledQuery142 != null; if (handled) CompiledQuery142(sender, entities, message); }
		public static void NotifyRecords24(ChangeSender sender, List<Record24> entities, string message, out bool handled) { handled = CompiledQuery147 != null; if (handled) CompiledQuery147(sender, entities, message); }
		public static void NotifyRecords26(ChangeSender sender, List<Record26> entities, string message, out bool handled) { handled = CompiledQuery152 != null; if (handled) CompiledQuery152(sender, entities, message); }
		public static void NotifyRecords28(ChangeSender sender, List<Record28> entities, string message, out bool handled) { handled = CompiledQuery157 != null; if (handled) CompiledQuery157(sender, entities, message); }
		public static void NotifyRecords30(ChangeSender sender, List<Record30> entities, string message, out bool handled) { handled = CompiledQuery162 != null; if (handled) CompiledQuery162(sender, entities, message); }
		public static void NotifyRecords32(ChangeSender sender, List<Record32> entities, string message, out bool handled) { handled = CompiledQuery167 != null; if (handled) CompiledQuery167(sender, entities, message); }
		public static void NotifyRecords34(ChangeSender sender, List<Record34> entities, string message, out bool handled) { handled = CompiledQuery172 != null; if (handled) CompiledQuery172(sender, entities, message); }
		public static void NotifyRecords36(ChangeSender sender, List<TagRecord> entities, string message, out bool handled) { handled = CompiledQuery177 != null; if (handled) CompiledQuery177(sender, entities, message); }
		public static void NotifyRecords38(ChangeSender sender, List<Record38> entities, string message, out bool handled) { handled = CompiledQuery182 != null; if (handled) CompiledQuery182(sender, entities, message); }
		public static void NotifyRecords40(ChangeSender sender, List<EntityItem02> entities, string message, out bool handled) { handled = CompiledQuery187 != null; if (handled) CompiledQuery187(sender, entities, message); }
		public static void NotifyRecords42(ChangeSender sender, List<Record42> entities, string message, out bool handled) { handled = CompiledQuery192 != null; if (handled) CompiledQuery192(sender, entities, message); }
		public static void NotifySelectedRecords05(ChangeSender sender, List<QueryRow19> entities, string message, out bool handled) { handled = CompiledQuery103 != null; if (handled) CompiledQuery103(sender, entities, message); }
		public static void NotifySelectedRecords09(ChangeSender sender, List<ChangeItem28> entities, string message, out bool handled) { handled = CompiledQuery113 != null; if (handled) CompiledQuery113(sender, entities, message); }
		public static void NotifySelectedRecords11(ChangeSender sender, List<ChangeItem20> entities, string message, out bool handled) { handled = CompiledQuery118 != null; if (handled) CompiledQuery118(sender, entities, message); }
		public static void NotifySelectedRecords13(ChangeSender sender, List<QueryRow23> entities, string message, out bool handled) { handled = CompiledQuery123 != null; if (handled) CompiledQuery123(sender, entities, message); }
		public static void NotifySelectedRecords17(ChangeSender sender, List<QueryRow25> entities, string message, out bool handled) { handled = CompiledQuery133 != null; if (handled) CompiledQuery133(sender, entities, message); }
		public static void NotifySelectedRecords19(ChangeSender sender, List<ChangeItem07> entities, string message, out bool handled) { handled = CompiledQuery138 != null; if (handled) CompiledQuery138(sender, entities, message); }
		public static void NotifySelectedRecords25(ChangeSender sender, List<ChangeItem15> entities, string message, out bool handled) { handled = CompiledQuery153 != null; if (handled) CompiledQuery153(sender, entities, message); }
		public static void NotifySelectedRecords33(ChangeSender sender, List<QueryRow33> entities, string message, out bool handled) { handled = CompiledQuery173 != null; if (handled) CompiledQuery173(sender, entities, message); }
		public static void NotifySelectedRecords35(ChangeSender sender, List<ChangeItem09> entities, string message, out bool handled) { handled = CompiledQuery178 != null; if (handled) CompiledQuery178(sender, entities, message); }
		public static void NotifySelectedRecordsByRef05(ChangeSender sender, ref List<QueryRow19> entities, string message, out bool handled) { handled = CompiledQuery104 != null; if (handled) CompiledQuery104(sender, ref entities, message); }
		public static void NotifySelectedRecordsByRef09(ChangeSender sender, ref List<ChangeItem28> entities, string message, out bool handled) { handled = CompiledQuery114 != null; if (handled) CompiledQuery114(sender, ref entities, message); }
		public static void NotifySelectedRecordsByRef11(ChangeSender sender, ref List<ChangeItem20> entities, string message, out bool handled) { handled = CompiledQuery119 != null; if (handled) CompiledQuery119(sender, ref entities, message); }
		public static void NotifySelectedRecordsByRef13(ChangeSender sender, ref List<QueryRow23> entities, string message, out bool handled) { handled = CompiledQuery124 != null; if (handled) CompiledQuery124(sender, ref entities, message); }
		public static void NotifySelectedRecordsByRef17(ChangeSender sender, ref List<QueryRow25> entities, string message, out bool handled) { handled = CompiledQuery134 != null; if (handled) CompiledQuery134(sender, ref entities, message); }
		public static void NotifySelectedRecordsByRef19(ChangeSender sender, ref List<ChangeItem07> entities, string message, out bool handled) { handled = CompiledQuery139 != null; if (handled) CompiledQuery139(sender, ref entities, message); }
		public static void NotifySelectedRecordsByRef25(ChangeSender sender, ref List<ChangeItem15> entities, string message, out bool handled) { handled = CompiledQuery154 != null; if (handled) CompiledQuery154(sender, ref entities, message); }
		public static void NotifySelectedRecordsByRef33(ChangeSender sender, ref List<QueryRow33> entities, string message, out bool handled) { handled = CompiledQuery174 != null; if (handled) CompiledQuery174(sender, ref entities, message); }
		public static void NotifySelectedRecordsByRef35(ChangeSender sender, ref List<ChangeItem09> entities, string message, out bool handled) { handled = CompiledQuery179 != null; if (handled) CompiledQuery179(sender, ref entities, message); }
	}
}
