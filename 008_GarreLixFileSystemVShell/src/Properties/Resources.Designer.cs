namespace GarreLix.FileSystem.VShell.Properties
{
    using System;
    
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    public class Resources
    {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources()
        {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if ((object.ReferenceEquals(resourceMan, null)))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("GarreLix.FileSystem.VShell.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        public static string _1179237170
        {
            get
            {
                return ResourceManager.GetString("_1179237170", resourceCulture);
            }
        }

        public static string __2049255964
        {
            get
            {
                return ResourceManager.GetString("__2049255964", resourceCulture);
            }
        }

        public static string _679058750
        {
            get
            {
                return ResourceManager.GetString("_679058750", resourceCulture);
            }
        }

        public static string __2139160520
        {
            get
            {
                return ResourceManager.GetString("__2139160520", resourceCulture);
            }
        }

        public static string __2000495546
        {
            get
            {
                return ResourceManager.GetString("__2000495546", resourceCulture);
            }
        }

        public static string __1348049756
        {
            get
            {
                return ResourceManager.GetString("__1348049756", resourceCulture);
            }
        }

        public static string __270261972
        {
            get
            {
                return ResourceManager.GetString("__270261972", resourceCulture);
            }
        }

        public static string _100120010
        {
            get
            {
                return ResourceManager.GetString("_100120010", resourceCulture);
            }
        }

        public static string __189971563
        {
            get
            {
                return ResourceManager.GetString("__189971563", resourceCulture);
            }
        }

        public static string __973885961
        {
            get
            {
                return ResourceManager.GetString("__973885961", resourceCulture);
            }
        }

        public static string _1118787107
        {
            get
            {
                return ResourceManager.GetString("_1118787107", resourceCulture);
            }
        }

        public static string _1312830945
        {
            get
            {
                return ResourceManager.GetString("_1312830945", resourceCulture);
            }
        }

        public static string __1257002409
        {
            get
            {
                return ResourceManager.GetString("__1257002409", resourceCulture);
            }
        }

        public static string __202194703
        {
            get
            {
                return ResourceManager.GetString("__202194703", resourceCulture);
            }
        }

        public static string _1823102663
        {
            get
            {
                return ResourceManager.GetString("_1823102663", resourceCulture);
            }
        }

        public static string __1976995655
        {
            get
            {
                return ResourceManager.GetString("__1976995655", resourceCulture);
            }
        }

        public static string __807652696
        {
            get
            {
                return ResourceManager.GetString("__807652696", resourceCulture);
            }
        }

        public static string __51891664
        {
            get
            {
                return ResourceManager.GetString("__51891664", resourceCulture);
            }
        }

        public static string __9947574
        {
            get
            {
                return ResourceManager.GetString("__9947574", resourceCulture);
            }
        }

        public static string __2104659921
        {
            get
            {
                return ResourceManager.GetString("__2104659921", resourceCulture);
            }
        }

        public static string _343372019
        {
            get
            {
                return ResourceManager.GetString("_343372019", resourceCulture);
            }
        }

        public static string _1264178572
        {
            get
            {
                return ResourceManager.GetString("_1264178572", resourceCulture);
            }
        }

        public static string _856091709
        {
            get
            {
                return ResourceManager.GetString("_856091709", resourceCulture);
            }
        }

        public static string _1380759244
        {
            get
            {
                return ResourceManager.GetString("_1380759244", resourceCulture);
            }
        }

        public static string __514016515
        {
            get
            {
                return ResourceManager.GetString("__514016515", resourceCulture);
            }
        }

        public static string __641665174
        {
            get
            {
                return ResourceManager.GetString("__641665174", resourceCulture);
            }
        }

        public static string _697814382
        {
            get
            {
                return ResourceManager.GetString("_697814382", resourceCulture);
            }
        }

        public static string __146848866
        {
            get
            {
                return ResourceManager.GetString("__146848866", resourceCulture);
            }
        }

        public static string _326489667
        {
            get
            {
                return ResourceManager.GetString("_326489667", resourceCulture);
            }
        }

        public static string _117644749
        {
            get
            {
                return ResourceManager.GetString("_117644749", resourceCulture);
            }
        }

        public static string _1405470689
        {
            get
            {
                return ResourceManager.GetString("_1405470689", resourceCulture);
            }
        }

        public static string _1408059564
        {
            get
            {
                return ResourceManager.GetString("_1408059564", resourceCulture);
            }
        }

        public static string __1360538533
        {
            get
            {
                return ResourceManager.GetString("__1360538533", resourceCulture);
            }
        }

        public static string Annotations
        {
            get
            {
                return ResourceManager.GetString("Annotations", resourceCulture);
            }
        }

        public static string __285682996
        {
            get
            {
                return ResourceManager.GetString("__285682996", resourceCulture);
            }
        }

        public static string _22386139
        {
            get
            {
                return ResourceManager.GetString("_22386139", resourceCulture);
            }
        }

        public static string __465518722
        {
            get
            {
                return ResourceManager.GetString("__465518722", resourceCulture);
            }
        }

        public static string __848527093
        {
            get
            {
                return ResourceManager.GetString("__848527093", resourceCulture);
            }
        }

        public static string _1947328894
        {
            get
            {
                return ResourceManager.GetString("_1947328894", resourceCulture);
            }
        }

        public static string __1070081947
        {
            get
            {
                return ResourceManager.GetString("__1070081947", resourceCulture);
            }
        }

        public static string __804795165
        {
            get
            {
                return ResourceManager.GetString("__804795165", resourceCulture);
            }
        }

        public static string __1995697734
        {
            get
            {
                return ResourceManager.GetString("__1995697734", resourceCulture);
            }
        }

        public static string _975314525
        {
            get
            {
                return ResourceManager.GetString("_975314525", resourceCulture);
            }
        }

        public static string _709795905
        {
            get
            {
                return ResourceManager.GetString("_709795905", resourceCulture);
            }
        }

        public static string __28005136
        {
            get
            {
                return ResourceManager.GetString("__28005136", resourceCulture);
            }
        }

        public static string __577856699
        {
            get
            {
                return ResourceManager.GetString("__577856699", resourceCulture);
            }
        }

        public static string __616637907
        {
            get
            {
                return ResourceManager.GetString("__616637907", resourceCulture);
            }
        }

        public static string __1507389540
        {
            get
            {
                return ResourceManager.GetString("__1507389540", resourceCulture);
            }
        }

        public static string _566407612
        {
            get
            {
                return ResourceManager.GetString("_566407612", resourceCulture);
            }
        }

        public static string _1764201377
        {
            get
            {
                return ResourceManager.GetString("_1764201377", resourceCulture);
            }
        }

        public static string _12923594
        {
            get
            {
                return ResourceManager.GetString("_12923594", resourceCulture);
            }
        }

        public static string __1745919332
        {
            get
            {
                return ResourceManager.GetString("__1745919332", resourceCulture);
            }
        }

        public static string Attributes
        {
            get
            {
                return ResourceManager.GetString("Attributes", resourceCulture);
            }
        }

        public static string __41956771
        {
            get
            {
                return ResourceManager.GetString("__41956771", resourceCulture);
            }
        }

        public static string __1968144817
        {
            get
            {
                return ResourceManager.GetString("__1968144817", resourceCulture);
            }
        }

        public static string _588733331
        {
            get
            {
                return ResourceManager.GetString("_588733331", resourceCulture);
            }
        }

        public static string __2001715417
        {
            get
            {
                return ResourceManager.GetString("__2001715417", resourceCulture);
            }
        }

        public static string __733666463
        {
            get
            {
                return ResourceManager.GetString("__733666463", resourceCulture);
            }
        }

        public static string __1564892966
        {
            get
            {
                return ResourceManager.GetString("__1564892966", resourceCulture);
            }
        }

        public static string __2101075771
        {
            get
            {
                return ResourceManager.GetString("__2101075771", resourceCulture);
            }
        }

        public static string _749579250
        {
            get
            {
                return ResourceManager.GetString("_749579250", resourceCulture);
            }
        }

        public static string __2101080005
        {
            get
            {
                return ResourceManager.GetString("__2101080005", resourceCulture);
            }
        }

        public static string _1879619971
        {
            get
            {
                return ResourceManager.GetString("_1879619971", resourceCulture);
            }
        }

        public static string _1669380658
        {
            get
            {
                return ResourceManager.GetString("_1669380658", resourceCulture);
            }
        }

        public static string __1635130983
        {
            get
            {
                return ResourceManager.GetString("__1635130983", resourceCulture);
            }
        }

        public static string __1560355443
        {
            get
            {
                return ResourceManager.GetString("__1560355443", resourceCulture);
            }
        }

        public static string _1697374745
        {
            get
            {
                return ResourceManager.GetString("_1697374745", resourceCulture);
            }
        }

        public static string __1708954865
        {
            get
            {
                return ResourceManager.GetString("__1708954865", resourceCulture);
            }
        }

        public static string __907437340
        {
            get
            {
                return ResourceManager.GetString("__907437340", resourceCulture);
            }
        }

        public static string __197663716
        {
            get
            {
                return ResourceManager.GetString("__197663716", resourceCulture);
            }
        }

        public static string _741051753
        {
            get
            {
                return ResourceManager.GetString("_741051753", resourceCulture);
            }
        }

        public static string _822371130
        {
            get
            {
                return ResourceManager.GetString("_822371130", resourceCulture);
            }
        }

        public static string __1486626100
        {
            get
            {
                return ResourceManager.GetString("__1486626100", resourceCulture);
            }
        }

        public static string _847701653
        {
            get
            {
                return ResourceManager.GetString("_847701653", resourceCulture);
            }
        }

        public static string __2067832111
        {
            get
            {
                return ResourceManager.GetString("__2067832111", resourceCulture);
            }
        }

        public static string __892712128
        {
            get
            {
                return ResourceManager.GetString("__892712128", resourceCulture);
            }
        }

        public static string _13926878
        {
            get
            {
                return ResourceManager.GetString("_13926878", resourceCulture);
            }
        }

        public static string _237203416
        {
            get
            {
                return ResourceManager.GetString("_237203416", resourceCulture);
            }
        }

        public static string _2049225517
        {
            get
            {
                return ResourceManager.GetString("_2049225517", resourceCulture);
            }
        }

        public static string __1231410960
        {
            get
            {
                return ResourceManager.GetString("__1231410960", resourceCulture);
            }
        }

        public static string _1316037216
        {
            get
            {
                return ResourceManager.GetString("_1316037216", resourceCulture);
            }
        }

        public static string _1824545447
        {
            get
            {
                return ResourceManager.GetString("_1824545447", resourceCulture);
            }
        }

        public static string __1151779031
        {
            get
            {
                return ResourceManager.GetString("__1151779031", resourceCulture);
            }
        }

        public static string __1830044452
        {
            get
            {
                return ResourceManager.GetString("__1830044452", resourceCulture);
            }
        }

        public static string __1572714342
        {
            get
            {
                return ResourceManager.GetString("__1572714342", resourceCulture);
            }
        }

        public static string __1907284182
        {
            get
            {
                return ResourceManager.GetString("__1907284182", resourceCulture);
            }
        }

        public static string _125385742
        {
            get
            {
                return ResourceManager.GetString("_125385742", resourceCulture);
            }
        }

        public static string _1917304192
        {
            get
            {
                return ResourceManager.GetString("_1917304192", resourceCulture);
            }
        }

        public static string __343819060
        {
            get
            {
                return ResourceManager.GetString("__343819060", resourceCulture);
            }
        }

        public static string __1134391070
        {
            get
            {
                return ResourceManager.GetString("__1134391070", resourceCulture);
            }
        }

        public static string _841051719
        {
            get
            {
                return ResourceManager.GetString("_841051719", resourceCulture);
            }
        }

        public static string __921885950
        {
            get
            {
                return ResourceManager.GetString("__921885950", resourceCulture);
            }
        }

        public static string _967709107
        {
            get
            {
                return ResourceManager.GetString("_967709107", resourceCulture);
            }
        }

        public static string __1894009651
        {
            get
            {
                return ResourceManager.GetString("__1894009651", resourceCulture);
            }
        }

        public static string _1998163342
        {
            get
            {
                return ResourceManager.GetString("_1998163342", resourceCulture);
            }
        }

        public static string __2121594553
        {
            get
            {
                return ResourceManager.GetString("__2121594553", resourceCulture);
            }
        }

        public static string __897437077
        {
            get
            {
                return ResourceManager.GetString("__897437077", resourceCulture);
            }
        }

        public static string _1304762307
        {
            get
            {
                return ResourceManager.GetString("_1304762307", resourceCulture);
            }
        }

        public static string __668650034
        {
            get
            {
                return ResourceManager.GetString("__668650034", resourceCulture);
            }
        }

        public static string __44718366
        {
            get
            {
                return ResourceManager.GetString("__44718366", resourceCulture);
            }
        }

        public static string _1653972481
        {
            get
            {
                return ResourceManager.GetString("_1653972481", resourceCulture);
            }
        }

        public static string __994329757
        {
            get
            {
                return ResourceManager.GetString("__994329757", resourceCulture);
            }
        }

        public static string Content
        {
            get
            {
                return ResourceManager.GetString("Content", resourceCulture);
            }
        }

        public static string __411199474
        {
            get
            {
                return ResourceManager.GetString("__411199474", resourceCulture);
            }
        }

        public static string _922657072
        {
            get
            {
                return ResourceManager.GetString("_922657072", resourceCulture);
            }
        }

        public static string _554718555
        {
            get
            {
                return ResourceManager.GetString("_554718555", resourceCulture);
            }
        }

        public static string __1653509706
        {
            get
            {
                return ResourceManager.GetString("__1653509706", resourceCulture);
            }
        }

        public static string _822767253
        {
            get
            {
                return ResourceManager.GetString("_822767253", resourceCulture);
            }
        }

        public static string __768888807
        {
            get
            {
                return ResourceManager.GetString("__768888807", resourceCulture);
            }
        }

        public static string _1566950114
        {
            get
            {
                return ResourceManager.GetString("_1566950114", resourceCulture);
            }
        }

        public static string __2087972485
        {
            get
            {
                return ResourceManager.GetString("__2087972485", resourceCulture);
            }
        }

        public static string __1124629653
        {
            get
            {
                return ResourceManager.GetString("__1124629653", resourceCulture);
            }
        }

        public static string __1879299157
        {
            get
            {
                return ResourceManager.GetString("__1879299157", resourceCulture);
            }
        }

        public static string _1960529967
        {
            get
            {
                return ResourceManager.GetString("_1960529967", resourceCulture);
            }
        }

        public static string __1475231288
        {
            get
            {
                return ResourceManager.GetString("__1475231288", resourceCulture);
            }
        }

        public static string _674203333
        {
            get
            {
                return ResourceManager.GetString("_674203333", resourceCulture);
            }
        }

        public static string _1403390662
        {
            get
            {
                return ResourceManager.GetString("_1403390662", resourceCulture);
            }
        }

        public static string _1592133259
        {
            get
            {
                return ResourceManager.GetString("_1592133259", resourceCulture);
            }
        }

        public static string _287657102
        {
            get
            {
                return ResourceManager.GetString("_287657102", resourceCulture);
            }
        }

        public static string __1773536504
        {
            get
            {
                return ResourceManager.GetString("__1773536504", resourceCulture);
            }
        }

        public static string __2076099516
        {
            get
            {
                return ResourceManager.GetString("__2076099516", resourceCulture);
            }
        }

        public static string __346007731
        {
            get
            {
                return ResourceManager.GetString("__346007731", resourceCulture);
            }
        }

        public static string _1256133810
        {
            get
            {
                return ResourceManager.GetString("_1256133810", resourceCulture);
            }
        }

        public static string __1921932171
        {
            get
            {
                return ResourceManager.GetString("__1921932171", resourceCulture);
            }
        }

        public static string __1463535965
        {
            get
            {
                return ResourceManager.GetString("__1463535965", resourceCulture);
            }
        }

        public static string __615262394
        {
            get
            {
                return ResourceManager.GetString("__615262394", resourceCulture);
            }
        }

        public static string _1537474387
        {
            get
            {
                return ResourceManager.GetString("_1537474387", resourceCulture);
            }
        }

        public static string __2045281002
        {
            get
            {
                return ResourceManager.GetString("__2045281002", resourceCulture);
            }
        }

        public static string _2121520402
        {
            get
            {
                return ResourceManager.GetString("_2121520402", resourceCulture);
            }
        }

        public static string __1786404760
        {
            get
            {
                return ResourceManager.GetString("__1786404760", resourceCulture);
            }
        }

        public static string _1729214748
        {
            get
            {
                return ResourceManager.GetString("_1729214748", resourceCulture);
            }
        }

        public static string _2060625058
        {
            get
            {
                return ResourceManager.GetString("_2060625058", resourceCulture);
            }
        }

        public static string __148291753
        {
            get
            {
                return ResourceManager.GetString("__148291753", resourceCulture);
            }
        }

        public static string __450944012
        {
            get
            {
                return ResourceManager.GetString("__450944012", resourceCulture);
            }
        }

        public static string __1488399487
        {
            get
            {
                return ResourceManager.GetString("__1488399487", resourceCulture);
            }
        }

        public static string Done
        {
            get
            {
                return ResourceManager.GetString("Done", resourceCulture);
            }
        }

        public static string __1377096916
        {
            get
            {
                return ResourceManager.GetString("__1377096916", resourceCulture);
            }
        }

        public static string __1647669802
        {
            get
            {
                return ResourceManager.GetString("__1647669802", resourceCulture);
            }
        }

        public static string __1376910367
        {
            get
            {
                return ResourceManager.GetString("__1376910367", resourceCulture);
            }
        }

        public static string _645800599
        {
            get
            {
                return ResourceManager.GetString("_645800599", resourceCulture);
            }
        }

        public static string __590258016
        {
            get
            {
                return ResourceManager.GetString("__590258016", resourceCulture);
            }
        }

        public static string __554324869
        {
            get
            {
                return ResourceManager.GetString("__554324869", resourceCulture);
            }
        }

        public static string _515297512
        {
            get
            {
                return ResourceManager.GetString("_515297512", resourceCulture);
            }
        }

        public static string _2089324963
        {
            get
            {
                return ResourceManager.GetString("_2089324963", resourceCulture);
            }
        }

        public static string _989772380
        {
            get
            {
                return ResourceManager.GetString("_989772380", resourceCulture);
            }
        }

        public static string _1499394777
        {
            get
            {
                return ResourceManager.GetString("_1499394777", resourceCulture);
            }
        }

        public static string __1510024484
        {
            get
            {
                return ResourceManager.GetString("__1510024484", resourceCulture);
            }
        }

        public static string _156344367
        {
            get
            {
                return ResourceManager.GetString("_156344367", resourceCulture);
            }
        }

        public static string _1834966482
        {
            get
            {
                return ResourceManager.GetString("_1834966482", resourceCulture);
            }
        }

        public static string __193598991
        {
            get
            {
                return ResourceManager.GetString("__193598991", resourceCulture);
            }
        }

        public static string _1759530107
        {
            get
            {
                return ResourceManager.GetString("_1759530107", resourceCulture);
            }
        }

        public static string __1450433553
        {
            get
            {
                return ResourceManager.GetString("__1450433553", resourceCulture);
            }
        }

        public static string __2341944
        {
            get
            {
                return ResourceManager.GetString("__2341944", resourceCulture);
            }
        }

        public static string _1114897344
        {
            get
            {
                return ResourceManager.GetString("_1114897344", resourceCulture);
            }
        }

        public static string _1420770185
        {
            get
            {
                return ResourceManager.GetString("_1420770185", resourceCulture);
            }
        }

        public static string Extension
        {
            get
            {
                return ResourceManager.GetString("Extension", resourceCulture);
            }
        }

        public static string __1166349471
        {
            get
            {
                return ResourceManager.GetString("__1166349471", resourceCulture);
            }
        }

        public static string _337516606
        {
            get
            {
                return ResourceManager.GetString("_337516606", resourceCulture);
            }
        }

        public static string __1504649928
        {
            get
            {
                return ResourceManager.GetString("__1504649928", resourceCulture);
            }
        }

        public static string _944622277
        {
            get
            {
                return ResourceManager.GetString("_944622277", resourceCulture);
            }
        }

        public static string __2039833151
        {
            get
            {
                return ResourceManager.GetString("__2039833151", resourceCulture);
            }
        }

        public static string _939314360
        {
            get
            {
                return ResourceManager.GetString("_939314360", resourceCulture);
            }
        }

        public static string _8188891
        {
            get
            {
                return ResourceManager.GetString("_8188891", resourceCulture);
            }
        }

        public static string _1688162299
        {
            get
            {
                return ResourceManager.GetString("_1688162299", resourceCulture);
            }
        }

        public static string _2096939439
        {
            get
            {
                return ResourceManager.GetString("_2096939439", resourceCulture);
            }
        }

        public static string __1271990561
        {
            get
            {
                return ResourceManager.GetString("__1271990561", resourceCulture);
            }
        }

        public static string __1666866341
        {
            get
            {
                return ResourceManager.GetString("__1666866341", resourceCulture);
            }
        }

        public static string _1278711427
        {
            get
            {
                return ResourceManager.GetString("_1278711427", resourceCulture);
            }
        }

        public static string __1301504490
        {
            get
            {
                return ResourceManager.GetString("__1301504490", resourceCulture);
            }
        }

        public static string _623869145
        {
            get
            {
                return ResourceManager.GetString("_623869145", resourceCulture);
            }
        }

        public static string __623908261
        {
            get
            {
                return ResourceManager.GetString("__623908261", resourceCulture);
            }
        }

        public static string __390303800
        {
            get
            {
                return ResourceManager.GetString("__390303800", resourceCulture);
            }
        }

        public static string FileName
        {
            get
            {
                return ResourceManager.GetString("FileName", resourceCulture);
            }
        }

        public static string _1672665524
        {
            get
            {
                return ResourceManager.GetString("_1672665524", resourceCulture);
            }
        }

        public static string __926991476
        {
            get
            {
                return ResourceManager.GetString("__926991476", resourceCulture);
            }
        }

        public static string __1952456510
        {
            get
            {
                return ResourceManager.GetString("__1952456510", resourceCulture);
            }
        }

        public static string __1291010671
        {
            get
            {
                return ResourceManager.GetString("__1291010671", resourceCulture);
            }
        }

        public static string __446967716
        {
            get
            {
                return ResourceManager.GetString("__446967716", resourceCulture);
            }
        }

        public static string _764908781
        {
            get
            {
                return ResourceManager.GetString("_764908781", resourceCulture);
            }
        }

        public static string __1818024172
        {
            get
            {
                return ResourceManager.GetString("__1818024172", resourceCulture);
            }
        }

        public static string __799481467
        {
            get
            {
                return ResourceManager.GetString("__799481467", resourceCulture);
            }
        }

        public static string _85229932
        {
            get
            {
                return ResourceManager.GetString("_85229932", resourceCulture);
            }
        }

        public static string _1844267956
        {
            get
            {
                return ResourceManager.GetString("_1844267956", resourceCulture);
            }
        }

        public static string __1104704912
        {
            get
            {
                return ResourceManager.GetString("__1104704912", resourceCulture);
            }
        }

        public static string _2053307170
        {
            get
            {
                return ResourceManager.GetString("_2053307170", resourceCulture);
            }
        }

        public static string _1401604930
        {
            get
            {
                return ResourceManager.GetString("_1401604930", resourceCulture);
            }
        }

        public static string __1311587052
        {
            get
            {
                return ResourceManager.GetString("__1311587052", resourceCulture);
            }
        }

        public static string _1627408467
        {
            get
            {
                return ResourceManager.GetString("_1627408467", resourceCulture);
            }
        }

        public static string _1187350269
        {
            get
            {
                return ResourceManager.GetString("_1187350269", resourceCulture);
            }
        }

        public static string _1300151266
        {
            get
            {
                return ResourceManager.GetString("_1300151266", resourceCulture);
            }
        }

        public static string __311408515
        {
            get
            {
                return ResourceManager.GetString("__311408515", resourceCulture);
            }
        }

        public static string _935924381
        {
            get
            {
                return ResourceManager.GetString("_935924381", resourceCulture);
            }
        }

        public static string _589418742
        {
            get
            {
                return ResourceManager.GetString("_589418742", resourceCulture);
            }
        }

        public static string __1866732736
        {
            get
            {
                return ResourceManager.GetString("__1866732736", resourceCulture);
            }
        }

        public static string _232470418
        {
            get
            {
                return ResourceManager.GetString("_232470418", resourceCulture);
            }
        }

        public static string __1966574269
        {
            get
            {
                return ResourceManager.GetString("__1966574269", resourceCulture);
            }
        }

        public static string _1140664790
        {
            get
            {
                return ResourceManager.GetString("_1140664790", resourceCulture);
            }
        }

        public static string _1168290737
        {
            get
            {
                return ResourceManager.GetString("_1168290737", resourceCulture);
            }
        }

        public static string __194379542
        {
            get
            {
                return ResourceManager.GetString("__194379542", resourceCulture);
            }
        }

        public static string _399354073
        {
            get
            {
                return ResourceManager.GetString("_399354073", resourceCulture);
            }
        }

        public static string _578429815
        {
            get
            {
                return ResourceManager.GetString("_578429815", resourceCulture);
            }
        }

        public static string _1335598681
        {
            get
            {
                return ResourceManager.GetString("_1335598681", resourceCulture);
            }
        }

        public static string _1356778624
        {
            get
            {
                return ResourceManager.GetString("_1356778624", resourceCulture);
            }
        }

        public static string _2040888423
        {
            get
            {
                return ResourceManager.GetString("_2040888423", resourceCulture);
            }
        }

        public static string __918808099
        {
            get
            {
                return ResourceManager.GetString("__918808099", resourceCulture);
            }
        }

        public static string _1473782113
        {
            get
            {
                return ResourceManager.GetString("_1473782113", resourceCulture);
            }
        }

        public static string _1382514936
        {
            get
            {
                return ResourceManager.GetString("_1382514936", resourceCulture);
            }
        }

        public static string _1764067788
        {
            get
            {
                return ResourceManager.GetString("_1764067788", resourceCulture);
            }
        }

        public static string _865653210
        {
            get
            {
                return ResourceManager.GetString("_865653210", resourceCulture);
            }
        }

        public static string _1216886533
        {
            get
            {
                return ResourceManager.GetString("_1216886533", resourceCulture);
            }
        }

        public static string __793668837
        {
            get
            {
                return ResourceManager.GetString("__793668837", resourceCulture);
            }
        }

        public static string __2110921807
        {
            get
            {
                return ResourceManager.GetString("__2110921807", resourceCulture);
            }
        }

        public static string _953865926
        {
            get
            {
                return ResourceManager.GetString("_953865926", resourceCulture);
            }
        }

        public static string _1951549432
        {
            get
            {
                return ResourceManager.GetString("_1951549432", resourceCulture);
            }
        }

        public static string _1935100339
        {
            get
            {
                return ResourceManager.GetString("_1935100339", resourceCulture);
            }
        }

        public static string __766415880
        {
            get
            {
                return ResourceManager.GetString("__766415880", resourceCulture);
            }
        }

        public static string __1567855178
        {
            get
            {
                return ResourceManager.GetString("__1567855178", resourceCulture);
            }
        }

        public static string _413169916
        {
            get
            {
                return ResourceManager.GetString("_413169916", resourceCulture);
            }
        }

        public static string _1176270169
        {
            get
            {
                return ResourceManager.GetString("_1176270169", resourceCulture);
            }
        }

        public static string _424662796
        {
            get
            {
                return ResourceManager.GetString("_424662796", resourceCulture);
            }
        }

        public static string __2032496829
        {
            get
            {
                return ResourceManager.GetString("__2032496829", resourceCulture);
            }
        }

        public static string __345845259
        {
            get
            {
                return ResourceManager.GetString("__345845259", resourceCulture);
            }
        }

        public static string _1588596689
        {
            get
            {
                return ResourceManager.GetString("_1588596689", resourceCulture);
            }
        }

        public static string __1473732534
        {
            get
            {
                return ResourceManager.GetString("__1473732534", resourceCulture);
            }
        }

        public static string __1287650592
        {
            get
            {
                return ResourceManager.GetString("__1287650592", resourceCulture);
            }
        }

        public static string _629840058
        {
            get
            {
                return ResourceManager.GetString("_629840058", resourceCulture);
            }
        }

        public static string __2110806467
        {
            get
            {
                return ResourceManager.GetString("__2110806467", resourceCulture);
            }
        }

        public static string _631596613
        {
            get
            {
                return ResourceManager.GetString("_631596613", resourceCulture);
            }
        }

        public static string __276353200
        {
            get
            {
                return ResourceManager.GetString("__276353200", resourceCulture);
            }
        }

        public static string __204262914
        {
            get
            {
                return ResourceManager.GetString("__204262914", resourceCulture);
            }
        }

        public static string __166530485
        {
            get
            {
                return ResourceManager.GetString("__166530485", resourceCulture);
            }
        }

        public static string _1217374766
        {
            get
            {
                return ResourceManager.GetString("_1217374766", resourceCulture);
            }
        }

        public static string __332284847
        {
            get
            {
                return ResourceManager.GetString("__332284847", resourceCulture);
            }
        }

        public static string __1181550085
        {
            get
            {
                return ResourceManager.GetString("__1181550085", resourceCulture);
            }
        }

        public static string __834638788
        {
            get
            {
                return ResourceManager.GetString("__834638788", resourceCulture);
            }
        }

        public static string _1778445400
        {
            get
            {
                return ResourceManager.GetString("_1778445400", resourceCulture);
            }
        }

        public static string __1490582052
        {
            get
            {
                return ResourceManager.GetString("__1490582052", resourceCulture);
            }
        }

        public static string __1149270320
        {
            get
            {
                return ResourceManager.GetString("__1149270320", resourceCulture);
            }
        }

        public static string _458769203
        {
            get
            {
                return ResourceManager.GetString("_458769203", resourceCulture);
            }
        }

        public static string _1906627346
        {
            get
            {
                return ResourceManager.GetString("_1906627346", resourceCulture);
            }
        }

        public static string __1539410377
        {
            get
            {
                return ResourceManager.GetString("__1539410377", resourceCulture);
            }
        }

        public static string __1455719150
        {
            get
            {
                return ResourceManager.GetString("__1455719150", resourceCulture);
            }
        }

        public static string _226531243
        {
            get
            {
                return ResourceManager.GetString("_226531243", resourceCulture);
            }
        }

        public static string __1947635438
        {
            get
            {
                return ResourceManager.GetString("__1947635438", resourceCulture);
            }
        }

        public static string __208263238
        {
            get
            {
                return ResourceManager.GetString("__208263238", resourceCulture);
            }
        }

        public static string _575200213
        {
            get
            {
                return ResourceManager.GetString("_575200213", resourceCulture);
            }
        }

        public static string IsReadOnly
        {
            get
            {
                return ResourceManager.GetString("IsReadOnly", resourceCulture);
            }
        }

        public static string _685334087
        {
            get
            {
                return ResourceManager.GetString("_685334087", resourceCulture);
            }
        }

        public static string _258222084
        {
            get
            {
                return ResourceManager.GetString("_258222084", resourceCulture);
            }
        }

        public static string _975546977
        {
            get
            {
                return ResourceManager.GetString("_975546977", resourceCulture);
            }
        }

        public static string _1349288798
        {
            get
            {
                return ResourceManager.GetString("_1349288798", resourceCulture);
            }
        }

        public static string _1614066864
        {
            get
            {
                return ResourceManager.GetString("_1614066864", resourceCulture);
            }
        }

        public static string __945901087
        {
            get
            {
                return ResourceManager.GetString("__945901087", resourceCulture);
            }
        }

        public static string __528715903
        {
            get
            {
                return ResourceManager.GetString("__528715903", resourceCulture);
            }
        }

        public static string Iterations
        {
            get
            {
                return ResourceManager.GetString("Iterations", resourceCulture);
            }
        }

        public static string _1771923527
        {
            get
            {
                return ResourceManager.GetString("_1771923527", resourceCulture);
            }
        }

        public static string __659375937
        {
            get
            {
                return ResourceManager.GetString("__659375937", resourceCulture);
            }
        }

        public static string __2089201813
        {
            get
            {
                return ResourceManager.GetString("__2089201813", resourceCulture);
            }
        }

        public static string __284759458
        {
            get
            {
                return ResourceManager.GetString("__284759458", resourceCulture);
            }
        }

        public static string __1918805074
        {
            get
            {
                return ResourceManager.GetString("__1918805074", resourceCulture);
            }
        }

        public static string _380215588
        {
            get
            {
                return ResourceManager.GetString("_380215588", resourceCulture);
            }
        }

        public static string _1879829469
        {
            get
            {
                return ResourceManager.GetString("_1879829469", resourceCulture);
            }
        }

        public static string _947659017
        {
            get
            {
                return ResourceManager.GetString("_947659017", resourceCulture);
            }
        }

        public static string __1110207584
        {
            get
            {
                return ResourceManager.GetString("__1110207584", resourceCulture);
            }
        }

        public static string _739430690
        {
            get
            {
                return ResourceManager.GetString("_739430690", resourceCulture);
            }
        }

        public static string __641732246
        {
            get
            {
                return ResourceManager.GetString("__641732246", resourceCulture);
            }
        }

        public static string _1811149766
        {
            get
            {
                return ResourceManager.GetString("_1811149766", resourceCulture);
            }
        }

        public static string __191276274
        {
            get
            {
                return ResourceManager.GetString("__191276274", resourceCulture);
            }
        }

        public static string _1700341821
        {
            get
            {
                return ResourceManager.GetString("_1700341821", resourceCulture);
            }
        }

        public static string _1441523395
        {
            get
            {
                return ResourceManager.GetString("_1441523395", resourceCulture);
            }
        }

        public static string _773579376
        {
            get
            {
                return ResourceManager.GetString("_773579376", resourceCulture);
            }
        }

        public static string _878813784
        {
            get
            {
                return ResourceManager.GetString("_878813784", resourceCulture);
            }
        }

        public static string _1967059228
        {
            get
            {
                return ResourceManager.GetString("_1967059228", resourceCulture);
            }
        }

        public static string __1971752838
        {
            get
            {
                return ResourceManager.GetString("__1971752838", resourceCulture);
            }
        }

        public static string _1921005421
        {
            get
            {
                return ResourceManager.GetString("_1921005421", resourceCulture);
            }
        }

        public static string __197883878
        {
            get
            {
                return ResourceManager.GetString("__197883878", resourceCulture);
            }
        }

        public static string _1943077979
        {
            get
            {
                return ResourceManager.GetString("_1943077979", resourceCulture);
            }
        }

        public static string __271470710
        {
            get
            {
                return ResourceManager.GetString("__271470710", resourceCulture);
            }
        }

        public static string __401633525
        {
            get
            {
                return ResourceManager.GetString("__401633525", resourceCulture);
            }
        }

        public static string _851200095
        {
            get
            {
                return ResourceManager.GetString("_851200095", resourceCulture);
            }
        }

        public static string __718809057
        {
            get
            {
                return ResourceManager.GetString("__718809057", resourceCulture);
            }
        }

        public static string __147452562
        {
            get
            {
                return ResourceManager.GetString("__147452562", resourceCulture);
            }
        }

        public static string _1679200658
        {
            get
            {
                return ResourceManager.GetString("_1679200658", resourceCulture);
            }
        }

        public static string __592675569
        {
            get
            {
                return ResourceManager.GetString("__592675569", resourceCulture);
            }
        }

        public static string _799729067
        {
            get
            {
                return ResourceManager.GetString("_799729067", resourceCulture);
            }
        }

        public static string __1393520307
        {
            get
            {
                return ResourceManager.GetString("__1393520307", resourceCulture);
            }
        }

        public static string _74037491
        {
            get
            {
                return ResourceManager.GetString("_74037491", resourceCulture);
            }
        }

        public static string _973805767
        {
            get
            {
                return ResourceManager.GetString("_973805767", resourceCulture);
            }
        }

        public static string __1221292081
        {
            get
            {
                return ResourceManager.GetString("__1221292081", resourceCulture);
            }
        }

        public static string __1123658831
        {
            get
            {
                return ResourceManager.GetString("__1123658831", resourceCulture);
            }
        }

        public static string _1604392766
        {
            get
            {
                return ResourceManager.GetString("_1604392766", resourceCulture);
            }
        }

        public static string _1258046968
        {
            get
            {
                return ResourceManager.GetString("_1258046968", resourceCulture);
            }
        }

        public static string __1622833147
        {
            get
            {
                return ResourceManager.GetString("__1622833147", resourceCulture);
            }
        }

        public static string _1826570197
        {
            get
            {
                return ResourceManager.GetString("_1826570197", resourceCulture);
            }
        }

        public static string __2005092560
        {
            get
            {
                return ResourceManager.GetString("__2005092560", resourceCulture);
            }
        }

        public static string __1461102015
        {
            get
            {
                return ResourceManager.GetString("__1461102015", resourceCulture);
            }
        }

        public static string __750867591
        {
            get
            {
                return ResourceManager.GetString("__750867591", resourceCulture);
            }
        }

        public static string _205264557
        {
            get
            {
                return ResourceManager.GetString("_205264557", resourceCulture);
            }
        }

        public static string __233814796
        {
            get
            {
                return ResourceManager.GetString("__233814796", resourceCulture);
            }
        }

        public static string _1463581758
        {
            get
            {
                return ResourceManager.GetString("_1463581758", resourceCulture);
            }
        }

        public static string _1593787413
        {
            get
            {
                return ResourceManager.GetString("_1593787413", resourceCulture);
            }
        }

        public static string _1198777124
        {
            get
            {
                return ResourceManager.GetString("_1198777124", resourceCulture);
            }
        }

        public static string __1212549068
        {
            get
            {
                return ResourceManager.GetString("__1212549068", resourceCulture);
            }
        }

        public static string __187430618
        {
            get
            {
                return ResourceManager.GetString("__187430618", resourceCulture);
            }
        }

        public static string __1340673056
        {
            get
            {
                return ResourceManager.GetString("__1340673056", resourceCulture);
            }
        }

        public static string _1924989523
        {
            get
            {
                return ResourceManager.GetString("_1924989523", resourceCulture);
            }
        }

        public static string __301142522
        {
            get
            {
                return ResourceManager.GetString("__301142522", resourceCulture);
            }
        }

        public static string _1894252926
        {
            get
            {
                return ResourceManager.GetString("_1894252926", resourceCulture);
            }
        }

        public static string Name
        {
            get
            {
                return ResourceManager.GetString("Name", resourceCulture);
            }
        }

        public static string __1801059195
        {
            get
            {
                return ResourceManager.GetString("__1801059195", resourceCulture);
            }
        }

        public static string _1339837992
        {
            get
            {
                return ResourceManager.GetString("_1339837992", resourceCulture);
            }
        }

        public static string __1325259344
        {
            get
            {
                return ResourceManager.GetString("__1325259344", resourceCulture);
            }
        }

        public static string _281614308
        {
            get
            {
                return ResourceManager.GetString("_281614308", resourceCulture);
            }
        }

        public static string _1395371122
        {
            get
            {
                return ResourceManager.GetString("_1395371122", resourceCulture);
            }
        }

        public static string __1094777896
        {
            get
            {
                return ResourceManager.GetString("__1094777896", resourceCulture);
            }
        }

        public static string __1801673496
        {
            get
            {
                return ResourceManager.GetString("__1801673496", resourceCulture);
            }
        }

        public static string _877863815
        {
            get
            {
                return ResourceManager.GetString("_877863815", resourceCulture);
            }
        }

        public static string _868055573
        {
            get
            {
                return ResourceManager.GetString("_868055573", resourceCulture);
            }
        }

        public static string _1852442251
        {
            get
            {
                return ResourceManager.GetString("_1852442251", resourceCulture);
            }
        }

        public static string __101120698
        {
            get
            {
                return ResourceManager.GetString("__101120698", resourceCulture);
            }
        }

        public static string __783488482
        {
            get
            {
                return ResourceManager.GetString("__783488482", resourceCulture);
            }
        }

        public static string __1419033390
        {
            get
            {
                return ResourceManager.GetString("__1419033390", resourceCulture);
            }
        }

        public static string _1202861618
        {
            get
            {
                return ResourceManager.GetString("_1202861618", resourceCulture);
            }
        }

        public static string OK
        {
            get
            {
                return ResourceManager.GetString("OK", resourceCulture);
            }
        }

        public static string __439604636
        {
            get
            {
                return ResourceManager.GetString("__439604636", resourceCulture);
            }
        }

        public static string __755257524
        {
            get
            {
                return ResourceManager.GetString("__755257524", resourceCulture);
            }
        }

        public static string __1136502565
        {
            get
            {
                return ResourceManager.GetString("__1136502565", resourceCulture);
            }
        }

        public static string __372844246
        {
            get
            {
                return ResourceManager.GetString("__372844246", resourceCulture);
            }
        }

        public static string __1692230750
        {
            get
            {
                return ResourceManager.GetString("__1692230750", resourceCulture);
            }
        }

        public static string _724493882
        {
            get
            {
                return ResourceManager.GetString("_724493882", resourceCulture);
            }
        }

        public static string __557341600
        {
            get
            {
                return ResourceManager.GetString("__557341600", resourceCulture);
            }
        }

        public static string _1347499382
        {
            get
            {
                return ResourceManager.GetString("_1347499382", resourceCulture);
            }
        }

        public static string __1401666328
        {
            get
            {
                return ResourceManager.GetString("__1401666328", resourceCulture);
            }
        }

        public static string _421994335
        {
            get
            {
                return ResourceManager.GetString("_421994335", resourceCulture);
            }
        }

        public static string _332149393
        {
            get
            {
                return ResourceManager.GetString("_332149393", resourceCulture);
            }
        }

        public static string _101613624
        {
            get
            {
                return ResourceManager.GetString("_101613624", resourceCulture);
            }
        }

        public static string __1249674289
        {
            get
            {
                return ResourceManager.GetString("__1249674289", resourceCulture);
            }
        }

        public static string _1498686004
        {
            get
            {
                return ResourceManager.GetString("_1498686004", resourceCulture);
            }
        }

        public static string __1045097526
        {
            get
            {
                return ResourceManager.GetString("__1045097526", resourceCulture);
            }
        }

        public static string _1056216279
        {
            get
            {
                return ResourceManager.GetString("_1056216279", resourceCulture);
            }
        }

        public static string Path
        {
            get
            {
                return ResourceManager.GetString("Path", resourceCulture);
            }
        }

        public static string _1353479098
        {
            get
            {
                return ResourceManager.GetString("_1353479098", resourceCulture);
            }
        }

        public static string __250797157
        {
            get
            {
                return ResourceManager.GetString("__250797157", resourceCulture);
            }
        }

        public static string _61007610
        {
            get
            {
                return ResourceManager.GetString("_61007610", resourceCulture);
            }
        }

        public static string __442740350
        {
            get
            {
                return ResourceManager.GetString("__442740350", resourceCulture);
            }
        }

        public static string _1568777721
        {
            get
            {
                return ResourceManager.GetString("_1568777721", resourceCulture);
            }
        }

        public static string _1210750764
        {
            get
            {
                return ResourceManager.GetString("_1210750764", resourceCulture);
            }
        }

        public static string __567443439
        {
            get
            {
                return ResourceManager.GetString("__567443439", resourceCulture);
            }
        }

        public static string _18995569
        {
            get
            {
                return ResourceManager.GetString("_18995569", resourceCulture);
            }
        }

        public static string __778402922
        {
            get
            {
                return ResourceManager.GetString("__778402922", resourceCulture);
            }
        }

        public static string _1863073438
        {
            get
            {
                return ResourceManager.GetString("_1863073438", resourceCulture);
            }
        }

        public static string _2040225084
        {
            get
            {
                return ResourceManager.GetString("_2040225084", resourceCulture);
            }
        }

        public static string _1884049874
        {
            get
            {
                return ResourceManager.GetString("_1884049874", resourceCulture);
            }
        }

        public static string _75530368
        {
            get
            {
                return ResourceManager.GetString("_75530368", resourceCulture);
            }
        }

        public static string _253639009
        {
            get
            {
                return ResourceManager.GetString("_253639009", resourceCulture);
            }
        }

        public static string __347491705
        {
            get
            {
                return ResourceManager.GetString("__347491705", resourceCulture);
            }
        }

        public static string __1024853657
        {
            get
            {
                return ResourceManager.GetString("__1024853657", resourceCulture);
            }
        }

        public static string __1433571403
        {
            get
            {
                return ResourceManager.GetString("__1433571403", resourceCulture);
            }
        }

        public static string __925371968
        {
            get
            {
                return ResourceManager.GetString("__925371968", resourceCulture);
            }
        }

        public static string _1622188669
        {
            get
            {
                return ResourceManager.GetString("_1622188669", resourceCulture);
            }
        }

        public static string __829244593
        {
            get
            {
                return ResourceManager.GetString("__829244593", resourceCulture);
            }
        }

        public static string __1613784228
        {
            get
            {
                return ResourceManager.GetString("__1613784228", resourceCulture);
            }
        }

        public static string __580181441
        {
            get
            {
                return ResourceManager.GetString("__580181441", resourceCulture);
            }
        }

        public static string __1286179544
        {
            get
            {
                return ResourceManager.GetString("__1286179544", resourceCulture);
            }
        }

        public static string _338147330
        {
            get
            {
                return ResourceManager.GetString("_338147330", resourceCulture);
            }
        }

        public static string _1241860263
        {
            get
            {
                return ResourceManager.GetString("_1241860263", resourceCulture);
            }
        }

        public static string _1375504275
        {
            get
            {
                return ResourceManager.GetString("_1375504275", resourceCulture);
            }
        }

        public static string __268393557
        {
            get
            {
                return ResourceManager.GetString("__268393557", resourceCulture);
            }
        }

        public static string __567905965
        {
            get
            {
                return ResourceManager.GetString("__567905965", resourceCulture);
            }
        }

        public static string __130370852
        {
            get
            {
                return ResourceManager.GetString("__130370852", resourceCulture);
            }
        }

        public static string _2128530794
        {
            get
            {
                return ResourceManager.GetString("_2128530794", resourceCulture);
            }
        }

        public static string _294589130
        {
            get
            {
                return ResourceManager.GetString("_294589130", resourceCulture);
            }
        }

        public static string _905879255
        {
            get
            {
                return ResourceManager.GetString("_905879255", resourceCulture);
            }
        }

        public static string _491963561
        {
            get
            {
                return ResourceManager.GetString("_491963561", resourceCulture);
            }
        }

        public static string _1036886925
        {
            get
            {
                return ResourceManager.GetString("_1036886925", resourceCulture);
            }
        }

        public static string __1163567924
        {
            get
            {
                return ResourceManager.GetString("__1163567924", resourceCulture);
            }
        }

        public static string __2145541818
        {
            get
            {
                return ResourceManager.GetString("__2145541818", resourceCulture);
            }
        }

        public static string __537524611
        {
            get
            {
                return ResourceManager.GetString("__537524611", resourceCulture);
            }
        }

        public static string _1954737896
        {
            get
            {
                return ResourceManager.GetString("_1954737896", resourceCulture);
            }
        }

        public static string _1480535214
        {
            get
            {
                return ResourceManager.GetString("_1480535214", resourceCulture);
            }
        }

        public static string __1086053833
        {
            get
            {
                return ResourceManager.GetString("__1086053833", resourceCulture);
            }
        }

        public static string __274787771
        {
            get
            {
                return ResourceManager.GetString("__274787771", resourceCulture);
            }
        }

        public static string __1112188857
        {
            get
            {
                return ResourceManager.GetString("__1112188857", resourceCulture);
            }
        }

        public static string _1821165976
        {
            get
            {
                return ResourceManager.GetString("_1821165976", resourceCulture);
            }
        }

        public static string __1492019395
        {
            get
            {
                return ResourceManager.GetString("__1492019395", resourceCulture);
            }
        }

        public static string _784400273
        {
            get
            {
                return ResourceManager.GetString("_784400273", resourceCulture);
            }
        }

        public static string _1609420490
        {
            get
            {
                return ResourceManager.GetString("_1609420490", resourceCulture);
            }
        }

        public static string _1613690804
        {
            get
            {
                return ResourceManager.GetString("_1613690804", resourceCulture);
            }
        }

        public static string _2141031626
        {
            get
            {
                return ResourceManager.GetString("_2141031626", resourceCulture);
            }
        }

        public static string __1885785428
        {
            get
            {
                return ResourceManager.GetString("__1885785428", resourceCulture);
            }
        }

        public static string __1768694596
        {
            get
            {
                return ResourceManager.GetString("__1768694596", resourceCulture);
            }
        }

        public static string _1000157798
        {
            get
            {
                return ResourceManager.GetString("_1000157798", resourceCulture);
            }
        }

        public static string __1394049804
        {
            get
            {
                return ResourceManager.GetString("__1394049804", resourceCulture);
            }
        }

        public static string __1554702445
        {
            get
            {
                return ResourceManager.GetString("__1554702445", resourceCulture);
            }
        }

        public static string _1722786628
        {
            get
            {
                return ResourceManager.GetString("_1722786628", resourceCulture);
            }
        }

        public static string _1102583394
        {
            get
            {
                return ResourceManager.GetString("_1102583394", resourceCulture);
            }
        }

        public static string __1046851047
        {
            get
            {
                return ResourceManager.GetString("__1046851047", resourceCulture);
            }
        }

        public static string _71806249
        {
            get
            {
                return ResourceManager.GetString("_71806249", resourceCulture);
            }
        }

        public static string Score
        {
            get
            {
                return ResourceManager.GetString("Score", resourceCulture);
            }
        }

        public static string _1598042266
        {
            get
            {
                return ResourceManager.GetString("_1598042266", resourceCulture);
            }
        }

        public static string __1040037145
        {
            get
            {
                return ResourceManager.GetString("__1040037145", resourceCulture);
            }
        }

        public static string __282764970
        {
            get
            {
                return ResourceManager.GetString("__282764970", resourceCulture);
            }
        }

        public static string __486889061
        {
            get
            {
                return ResourceManager.GetString("__486889061", resourceCulture);
            }
        }

        public static string __1562524003
        {
            get
            {
                return ResourceManager.GetString("__1562524003", resourceCulture);
            }
        }

        public static string __2145357769
        {
            get
            {
                return ResourceManager.GetString("__2145357769", resourceCulture);
            }
        }

        public static string _1508912352
        {
            get
            {
                return ResourceManager.GetString("_1508912352", resourceCulture);
            }
        }

        public static string __1245125569
        {
            get
            {
                return ResourceManager.GetString("__1245125569", resourceCulture);
            }
        }

        public static string _1782517017
        {
            get
            {
                return ResourceManager.GetString("_1782517017", resourceCulture);
            }
        }

        public static string __411467860
        {
            get
            {
                return ResourceManager.GetString("__411467860", resourceCulture);
            }
        }

        public static string _1783257033
        {
            get
            {
                return ResourceManager.GetString("_1783257033", resourceCulture);
            }
        }

        public static string __861213345
        {
            get
            {
                return ResourceManager.GetString("__861213345", resourceCulture);
            }
        }

        public static string __1213354388
        {
            get
            {
                return ResourceManager.GetString("__1213354388", resourceCulture);
            }
        }

        public static string _1023245375
        {
            get
            {
                return ResourceManager.GetString("_1023245375", resourceCulture);
            }
        }

        public static string _219928317
        {
            get
            {
                return ResourceManager.GetString("_219928317", resourceCulture);
            }
        }

        public static string _2026159957
        {
            get
            {
                return ResourceManager.GetString("_2026159957", resourceCulture);
            }
        }

        public static string _613333874
        {
            get
            {
                return ResourceManager.GetString("_613333874", resourceCulture);
            }
        }

        public static string _777529225
        {
            get
            {
                return ResourceManager.GetString("_777529225", resourceCulture);
            }
        }

        public static string __1970684607
        {
            get
            {
                return ResourceManager.GetString("__1970684607", resourceCulture);
            }
        }

        public static string _300617996
        {
            get
            {
                return ResourceManager.GetString("_300617996", resourceCulture);
            }
        }

        public static string Selected
        {
            get
            {
                return ResourceManager.GetString("Selected", resourceCulture);
            }
        }

        public static string __1217105578
        {
            get
            {
                return ResourceManager.GetString("__1217105578", resourceCulture);
            }
        }

        public static string Selection
        {
            get
            {
                return ResourceManager.GetString("Selection", resourceCulture);
            }
        }

        public static string __702496624
        {
            get
            {
                return ResourceManager.GetString("__702496624", resourceCulture);
            }
        }

        public static string __1470417592
        {
            get
            {
                return ResourceManager.GetString("__1470417592", resourceCulture);
            }
        }

        public static string _1763867462
        {
            get
            {
                return ResourceManager.GetString("_1763867462", resourceCulture);
            }
        }

        public static string Sequential
        {
            get
            {
                return ResourceManager.GetString("Sequential", resourceCulture);
            }
        }

        public static string __1520130704
        {
            get
            {
                return ResourceManager.GetString("__1520130704", resourceCulture);
            }
        }

        public static string __818317305
        {
            get
            {
                return ResourceManager.GetString("__818317305", resourceCulture);
            }
        }

        public static string _1573688673
        {
            get
            {
                return ResourceManager.GetString("_1573688673", resourceCulture);
            }
        }

        public static string _1548591670
        {
            get
            {
                return ResourceManager.GetString("_1548591670", resourceCulture);
            }
        }

        public static string __402839865
        {
            get
            {
                return ResourceManager.GetString("__402839865", resourceCulture);
            }
        }

        public static string __1191962511
        {
            get
            {
                return ResourceManager.GetString("__1191962511", resourceCulture);
            }
        }

        public static string __1876552751
        {
            get
            {
                return ResourceManager.GetString("__1876552751", resourceCulture);
            }
        }

        public static string __1636889868
        {
            get
            {
                return ResourceManager.GetString("__1636889868", resourceCulture);
            }
        }

        public static string _1368448276
        {
            get
            {
                return ResourceManager.GetString("_1368448276", resourceCulture);
            }
        }

        public static string _1170491737
        {
            get
            {
                return ResourceManager.GetString("_1170491737", resourceCulture);
            }
        }

        public static string __1175896891
        {
            get
            {
                return ResourceManager.GetString("__1175896891", resourceCulture);
            }
        }

        public static string __484002635
        {
            get
            {
                return ResourceManager.GetString("__484002635", resourceCulture);
            }
        }

        public static string _2096148027
        {
            get
            {
                return ResourceManager.GetString("_2096148027", resourceCulture);
            }
        }

        public static string _200212663
        {
            get
            {
                return ResourceManager.GetString("_200212663", resourceCulture);
            }
        }

        public static string __133835257
        {
            get
            {
                return ResourceManager.GetString("__133835257", resourceCulture);
            }
        }

        public static string _445393161
        {
            get
            {
                return ResourceManager.GetString("_445393161", resourceCulture);
            }
        }

        public static string __1769901515
        {
            get
            {
                return ResourceManager.GetString("__1769901515", resourceCulture);
            }
        }

        public static string __416400466
        {
            get
            {
                return ResourceManager.GetString("__416400466", resourceCulture);
            }
        }

        public static string __1468377226
        {
            get
            {
                return ResourceManager.GetString("__1468377226", resourceCulture);
            }
        }

        public static string _2102869102
        {
            get
            {
                return ResourceManager.GetString("_2102869102", resourceCulture);
            }
        }

        public static string __1574935239
        {
            get
            {
                return ResourceManager.GetString("__1574935239", resourceCulture);
            }
        }

        public static string _1038964071
        {
            get
            {
                return ResourceManager.GetString("_1038964071", resourceCulture);
            }
        }

        public static string __527253657
        {
            get
            {
                return ResourceManager.GetString("__527253657", resourceCulture);
            }
        }

        public static string _1299532266
        {
            get
            {
                return ResourceManager.GetString("_1299532266", resourceCulture);
            }
        }

        public static string __653275395
        {
            get
            {
                return ResourceManager.GetString("__653275395", resourceCulture);
            }
        }

        public static string _1211715964
        {
            get
            {
                return ResourceManager.GetString("_1211715964", resourceCulture);
            }
        }

        public static string _1267099880
        {
            get
            {
                return ResourceManager.GetString("_1267099880", resourceCulture);
            }
        }

        public static string Status
        {
            get
            {
                return ResourceManager.GetString("Status", resourceCulture);
            }
        }

        public static string __96782569
        {
            get
            {
                return ResourceManager.GetString("__96782569", resourceCulture);
            }
        }

        public static string _992422820
        {
            get
            {
                return ResourceManager.GetString("_992422820", resourceCulture);
            }
        }

        public static string __1178241997
        {
            get
            {
                return ResourceManager.GetString("__1178241997", resourceCulture);
            }
        }

        public static string _47494883
        {
            get
            {
                return ResourceManager.GetString("_47494883", resourceCulture);
            }
        }

        public static string _1265198507
        {
            get
            {
                return ResourceManager.GetString("_1265198507", resourceCulture);
            }
        }

        public static string _718144816
        {
            get
            {
                return ResourceManager.GetString("_718144816", resourceCulture);
            }
        }

        public static string Summary
        {
            get
            {
                return ResourceManager.GetString("Summary", resourceCulture);
            }
        }

        public static string __1331008267
        {
            get
            {
                return ResourceManager.GetString("__1331008267", resourceCulture);
            }
        }

        public static string __130869992
        {
            get
            {
                return ResourceManager.GetString("__130869992", resourceCulture);
            }
        }

        public static string __828270449
        {
            get
            {
                return ResourceManager.GetString("__828270449", resourceCulture);
            }
        }

        public static string __1413475702
        {
            get
            {
                return ResourceManager.GetString("__1413475702", resourceCulture);
            }
        }

        public static string _2117404583
        {
            get
            {
                return ResourceManager.GetString("_2117404583", resourceCulture);
            }
        }

        public static string __1234236740
        {
            get
            {
                return ResourceManager.GetString("__1234236740", resourceCulture);
            }
        }

        public static string __1467720519
        {
            get
            {
                return ResourceManager.GetString("__1467720519", resourceCulture);
            }
        }

        public static string _2055796050
        {
            get
            {
                return ResourceManager.GetString("_2055796050", resourceCulture);
            }
        }

        public static string _305139291
        {
            get
            {
                return ResourceManager.GetString("_305139291", resourceCulture);
            }
        }

        public static string Title
        {
            get
            {
                return ResourceManager.GetString("Title", resourceCulture);
            }
        }

        public static string __1298053322
        {
            get
            {
                return ResourceManager.GetString("__1298053322", resourceCulture);
            }
        }

        public static string _351078462
        {
            get
            {
                return ResourceManager.GetString("_351078462", resourceCulture);
            }
        }

        public static string __1523005737
        {
            get
            {
                return ResourceManager.GetString("__1523005737", resourceCulture);
            }
        }

        public static string _1025751228
        {
            get
            {
                return ResourceManager.GetString("_1025751228", resourceCulture);
            }
        }

        public static string _1368088964
        {
            get
            {
                return ResourceManager.GetString("_1368088964", resourceCulture);
            }
        }

        public static string __1365901836
        {
            get
            {
                return ResourceManager.GetString("__1365901836", resourceCulture);
            }
        }

        public static string __1036975407
        {
            get
            {
                return ResourceManager.GetString("__1036975407", resourceCulture);
            }
        }

        public static string __13748685
        {
            get
            {
                return ResourceManager.GetString("__13748685", resourceCulture);
            }
        }

        public static string Type
        {
            get
            {
                return ResourceManager.GetString("Type", resourceCulture);
            }
        }

        public static string _1274301328
        {
            get
            {
                return ResourceManager.GetString("_1274301328", resourceCulture);
            }
        }

        public static string __183137919
        {
            get
            {
                return ResourceManager.GetString("__183137919", resourceCulture);
            }
        }

        public static string __845064377
        {
            get
            {
                return ResourceManager.GetString("__845064377", resourceCulture);
            }
        }

        public static string __1173173919
        {
            get
            {
                return ResourceManager.GetString("__1173173919", resourceCulture);
            }
        }

        public static string _1243042837
        {
            get
            {
                return ResourceManager.GetString("_1243042837", resourceCulture);
            }
        }

        public static string __368975198
        {
            get
            {
                return ResourceManager.GetString("__368975198", resourceCulture);
            }
        }

        public static string _1727513818
        {
            get
            {
                return ResourceManager.GetString("_1727513818", resourceCulture);
            }
        }

        public static string __1115161949
        {
            get
            {
                return ResourceManager.GetString("__1115161949", resourceCulture);
            }
        }

        public static string _1435854178
        {
            get
            {
                return ResourceManager.GetString("_1435854178", resourceCulture);
            }
        }

        public static string UserName
        {
            get
            {
                return ResourceManager.GetString("UserName", resourceCulture);
            }
        }

        public static string __1426120763
        {
            get
            {
                return ResourceManager.GetString("__1426120763", resourceCulture);
            }
        }

        public static string _244025148
        {
            get
            {
                return ResourceManager.GetString("_244025148", resourceCulture);
            }
        }

        public static string _932990359
        {
            get
            {
                return ResourceManager.GetString("_932990359", resourceCulture);
            }
        }

        public static string _87068906
        {
            get
            {
                return ResourceManager.GetString("_87068906", resourceCulture);
            }
        }

        public static string __1467036747
        {
            get
            {
                return ResourceManager.GetString("__1467036747", resourceCulture);
            }
        }

        public static string _310031648
        {
            get
            {
                return ResourceManager.GetString("_310031648", resourceCulture);
            }
        }

        public static string __1495611533
        {
            get
            {
                return ResourceManager.GetString("__1495611533", resourceCulture);
            }
        }

        public static string __1437866590
        {
            get
            {
                return ResourceManager.GetString("__1437866590", resourceCulture);
            }
        }

        public static string _1675596880
        {
            get
            {
                return ResourceManager.GetString("_1675596880", resourceCulture);
            }
        }

        public static string __2052884123
        {
            get
            {
                return ResourceManager.GetString("__2052884123", resourceCulture);
            }
        }

        public static string _773793236
        {
            get
            {
                return ResourceManager.GetString("_773793236", resourceCulture);
            }
        }

        public static string __1084647591
        {
            get
            {
                return ResourceManager.GetString("__1084647591", resourceCulture);
            }
        }

        public static string __1253003796
        {
            get
            {
                return ResourceManager.GetString("__1253003796", resourceCulture);
            }
        }

        public static string __1911286021
        {
            get
            {
                return ResourceManager.GetString("__1911286021", resourceCulture);
            }
        }

        public static string __1075362157
        {
            get
            {
                return ResourceManager.GetString("__1075362157", resourceCulture);
            }
        }

        public static string __2089504013
        {
            get
            {
                return ResourceManager.GetString("__2089504013", resourceCulture);
            }
        }

        public static string __693557834
        {
            get
            {
                return ResourceManager.GetString("__693557834", resourceCulture);
            }
        }

        public static string _226927499
        {
            get
            {
                return ResourceManager.GetString("_226927499", resourceCulture);
            }
        }
    

        public static string Calc_file_dialog1
        {
            get
            {
                return ResourceManager.GetString("Calc_file_dialog1", resourceCulture);
            }
        }

        public static string _FilterName_Default
        {
            get
            {
                return ResourceManager.GetString("_FilterName_Default", resourceCulture);
            }
        }

        public static string _FilterName_Audio
        {
            get
            {
                return ResourceManager.GetString("_FilterName_Audio", resourceCulture);
            }
        }

        public static string _FilterName_Video
        {
            get
            {
                return ResourceManager.GetString("_FilterName_Video", resourceCulture);
            }
        }

        public static string _FilterValue_RulesUpdatedMsg
        {
            get
            {
                return ResourceManager.GetString("_FilterValue_RulesUpdatedMsg", resourceCulture);
            }
        }

        public static string _Request_ChangeUserLevel
        {
            get
            {
                return ResourceManager.GetString("_Request_ChangeUserLevel", resourceCulture);
            }
        }

        public static string _Request_ChangeUserLevelTitle
        {
            get
            {
                return ResourceManager.GetString("_Request_ChangeUserLevelTitle", resourceCulture);
            }
        }

        public static string DissmissOperationNoContext
        {
            get
            {
                return ResourceManager.GetString("DissmissOperationNoContext", resourceCulture);
            }
        }

        public static string DissmissOperationByUserNoVersion
        {
            get
            {
                return ResourceManager.GetString("DissmissOperationByUserNoVersion", resourceCulture);
            }
        }

        public static string CancelThisOperationThereIsNoVersioningMechanism
        {
            get
            {
                return ResourceManager.GetString("CancelThisOperationThereIsNoVersioningMechanism", resourceCulture);
            }
        }
    }
}
