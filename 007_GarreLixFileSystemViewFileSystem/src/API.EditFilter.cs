using System;
using System.Collections.Generic;
using System.Linq;
using GarreLix.FileSystem.Data;

namespace GarreLix.FileSystem.View.FileSystemVShellDB
{
    // API's filter dialog, moved here whole from API.cs: it opens FilterEditor (as __1571139210, see
    // __1571139210.cs) over one of each entity kind's two record generations (EditFilterRecords.cs).
    public static partial class API
    {
        /// <summary>
        /// Opens the filter dialog for a kind, seeded with InitExpr and SaveAsName. Cancelled stays
        /// true, ExprStr stays "" and null is returned unless the dialog ends with _1151876238 set.
        /// An unmapped kind opens no dialog and returns the same way. SaveAsName is overwritten
        /// only on acceptance.
        /// </summary>
        public static UI.FileSystemVShellDB.__1613773853 EditFilter(UI.FileSystemVShellDB.__259562463 Kind, string InitExpr,
          Func<string, string> SaveAsHandler, ref string SaveAsName, out string ExprStr, out bool Cancelled)
        {
            UI.FileSystemVShellDB.__1613773853 f = null;
            __1571139210 wnd = null;
            Cancelled = true;
            ExprStr = "";
            switch (Kind)
            {
                case (UI.FileSystemVShellDB.__259562463)1:
                f = new UI.FileSystemVShellDB._45281535();
                // __1809079725 chooses between two Data types for every kind. It is read on each
                // call, so changing it affects the next dialog opened.
                if (UI.FileSystemVShellDB._1979174488.__1809079725)
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB._1185499956));
                else
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB._2016555438));
                break;
                case (UI.FileSystemVShellDB.__259562463)2:
                f = new UI.FileSystemVShellDB.__1122614027();
                if (UI.FileSystemVShellDB._1979174488.__1809079725)
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB._1718287007));
                else
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB.__332961786));
                break;
                case (UI.FileSystemVShellDB.__259562463)3:
                f = new UI.FileSystemVShellDB._1660880313();
                if (UI.FileSystemVShellDB._1979174488.__1809079725)
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB.__171108960));
                else
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB._574974268));
                break;
                case (UI.FileSystemVShellDB.__259562463)4:
                f = new UI.FileSystemVShellDB.__1740075790();
                if (UI.FileSystemVShellDB._1979174488.__1809079725)
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB._1033064854));
                else
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB._279003035));
                break;
                case (UI.FileSystemVShellDB.__259562463)5:
                f = new UI.FileSystemVShellDB.__1238633286();
                if (UI.FileSystemVShellDB._1979174488.__1809079725)
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB.__1446290718));
                else
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB._855872210));
                break;
                case (UI.FileSystemVShellDB.__259562463)6:
                f = new UI.FileSystemVShellDB.__1547677682();
                if (UI.FileSystemVShellDB._1979174488.__1809079725)
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB.__1071430194));
                else
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB._405630810));
                break;
                case (UI.FileSystemVShellDB.__259562463)7:
                f = new UI.FileSystemVShellDB.__1996979252();
                if (UI.FileSystemVShellDB._1979174488.__1809079725)
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB.__1217912032));
                else
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB._356361818));
                break;
                case (UI.FileSystemVShellDB.__259562463)8:
                f = new UI.FileSystemVShellDB.__1040749914();
                if (UI.FileSystemVShellDB._1979174488.__1809079725)
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB.__1339957718));
                else
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB._406516281));
                break;
                case (UI.FileSystemVShellDB.__259562463)9:
                f = new UI.FileSystemVShellDB._439462331();
                if (UI.FileSystemVShellDB._1979174488.__1809079725)
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB._914807528));
                else
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB.__179064015));
                break;
                case (UI.FileSystemVShellDB.__259562463)10:
                f = new UI.FileSystemVShellDB._877539259();
                if (UI.FileSystemVShellDB._1979174488.__1809079725)
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB._1655601941));
                else
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB._537958774));
                break;
                case (UI.FileSystemVShellDB.__259562463)11:
                f = new UI.FileSystemVShellDB.__968214477();
                if (UI.FileSystemVShellDB._1979174488.__1809079725)
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB._148639288));
                else
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB._1661354017));
                break;
                case (UI.FileSystemVShellDB.__259562463)12:
                f = new UI.FileSystemVShellDB._727037088();
                if (UI.FileSystemVShellDB._1979174488.__1809079725)
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB.__229642200));
                else
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB.__904503934));
                break;
                case (UI.FileSystemVShellDB.__259562463)13:
                f = new UI.FileSystemVShellDB._679814049();
                if (UI.FileSystemVShellDB._1979174488.__1809079725)
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB.__1550074313));
                else
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB._985103517));
                break;
                case (UI.FileSystemVShellDB.__259562463)14:
                f = new UI.FileSystemVShellDB._350456344();
                if (UI.FileSystemVShellDB._1979174488.__1809079725)
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB._1715147197));
                else
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB._2102545719));
                break;
                case (UI.FileSystemVShellDB.__259562463)15:
                f = new UI.FileSystemVShellDB._1234006327();
                if (UI.FileSystemVShellDB._1979174488.__1809079725)
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB._556420123));
                else
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB.__964232948));
                break;
                case (UI.FileSystemVShellDB.__259562463)16:
                f = new UI.FileSystemVShellDB._1887515320();
                if (UI.FileSystemVShellDB._1979174488.__1809079725)
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB.__1593269012));
                else
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB._637210049));
                break;
                case (UI.FileSystemVShellDB.__259562463)17:
                f = new UI.FileSystemVShellDB._1153227655();
                if (UI.FileSystemVShellDB._1979174488.__1809079725)
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB.__829143411));
                else
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB.__737762333));
                break;
                case (UI.FileSystemVShellDB.__259562463)18:
                f = new UI.FileSystemVShellDB.__675530262();
                if (UI.FileSystemVShellDB._1979174488.__1809079725)
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB._2034286466));
                else
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB.__888763683));
                break;
                case (UI.FileSystemVShellDB.__259562463)19:
                f = new UI.FileSystemVShellDB._1357860652();
                if (UI.FileSystemVShellDB._1979174488.__1809079725)
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB._92984745));
                else
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB.__1403561860));
                break;
                case (UI.FileSystemVShellDB.__259562463)20:
                f = new UI.FileSystemVShellDB._924853542();
                if (UI.FileSystemVShellDB._1979174488.__1809079725)
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB.__1689540367));
                else
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB._1811689686));
                break;
                case (UI.FileSystemVShellDB.__259562463)21:
                f = new UI.FileSystemVShellDB.__268360538();
                if (UI.FileSystemVShellDB._1979174488.__1809079725)
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB.__1975898184));
                else
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB._1181817410));
                break;
                case (UI.FileSystemVShellDB.__259562463)22:
                f = new UI.FileSystemVShellDB._926919184();
                if (UI.FileSystemVShellDB._1979174488.__1809079725)
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB.__341635634));
                else
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB._1251931857));
                break;
                case (UI.FileSystemVShellDB.__259562463)23:
                f = new UI.FileSystemVShellDB._1249230112();
                if (UI.FileSystemVShellDB._1979174488.__1809079725)
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB._423627726));
                else
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB.__587677942));
                break;
                case (UI.FileSystemVShellDB.__259562463)24:
                f = new UI.FileSystemVShellDB._63836055();
                if (UI.FileSystemVShellDB._1979174488.__1809079725)
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB._1056720046));
                else
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB.__507045230));
                break;
                case (UI.FileSystemVShellDB.__259562463)25:
                f = new UI.FileSystemVShellDB._1642975183();
                if (UI.FileSystemVShellDB._1979174488.__1809079725)
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB._186213758));
                else
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB._296638910));
                break;
                case (UI.FileSystemVShellDB.__259562463)26:
                f = new UI.FileSystemVShellDB.__858759479();
                if (UI.FileSystemVShellDB._1979174488.__1809079725)
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB._692158526));
                else
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB._535251206));
                break;
                case (UI.FileSystemVShellDB.__259562463)27:
                f = new UI.FileSystemVShellDB.__719151643();
                if (UI.FileSystemVShellDB._1979174488.__1809079725)
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB._1326179380));
                else
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB._1534190107));
                break;
                case (UI.FileSystemVShellDB.__259562463)28:
                f = new UI.FileSystemVShellDB._1453755215();
                if (UI.FileSystemVShellDB._1979174488.__1809079725)
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB.__1755859600));
                else
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB._897935673));
                break;
                case (UI.FileSystemVShellDB.__259562463)29:
                f = new UI.FileSystemVShellDB.__1944856872();
                if (UI.FileSystemVShellDB._1979174488.__1809079725)
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB.__1234067097));
                else
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB._731044331));
                break;
                case (UI.FileSystemVShellDB.__259562463)30:
                f = new UI.FileSystemVShellDB._1567595238();
                if (UI.FileSystemVShellDB._1979174488.__1809079725)
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB.__1262166478));
                else
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB._60699136));
                break;
                case (UI.FileSystemVShellDB.__259562463)31:
                f = new UI.FileSystemVShellDB._1259147586();
                if (UI.FileSystemVShellDB._1979174488.__1809079725)
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB.__364826735));
                else
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB._123051191));
                break;
                case (UI.FileSystemVShellDB.__259562463)32:
                f = new UI.FileSystemVShellDB.__137555791();
                if (UI.FileSystemVShellDB._1979174488.__1809079725)
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB.__1892536178));
                else
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB.__1752484777));
                break;
                case (UI.FileSystemVShellDB.__259562463)33:
                f = new UI.FileSystemVShellDB._1500509515();
                if (UI.FileSystemVShellDB._1979174488.__1809079725)
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB._1604910924));
                else
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB._1971594237));
                break;
                case (UI.FileSystemVShellDB.__259562463)34:
                f = new UI.FileSystemVShellDB.__1237148814();
                if (UI.FileSystemVShellDB._1979174488.__1809079725)
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB.__24763530));
                else
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB._90646663));
                break;
                case (UI.FileSystemVShellDB.__259562463)35:
                f = new UI.FileSystemVShellDB.__900528125();
                if (UI.FileSystemVShellDB._1979174488.__1809079725)
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB._377929452));
                else
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB.__1712978981));
                break;
                case (UI.FileSystemVShellDB.__259562463)36:
                f = new UI.FileSystemVShellDB._1609889099();
                if (UI.FileSystemVShellDB._1979174488.__1809079725)
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB.__707165818));
                else
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB._237218590));
                break;
                case (UI.FileSystemVShellDB.__259562463)37:
                f = new UI.FileSystemVShellDB._1011400315();
                if (UI.FileSystemVShellDB._1979174488.__1809079725)
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB._1656397094));
                else
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB.__995711776));
                break;
                case (UI.FileSystemVShellDB.__259562463)38:
                f = new UI.FileSystemVShellDB._1778670975();
                if (UI.FileSystemVShellDB._1979174488.__1809079725)
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB.__415678432));
                else
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB.__1706816297));
                break;
                case (UI.FileSystemVShellDB.__259562463)39:
                f = new UI.FileSystemVShellDB._986328739();
                if (UI.FileSystemVShellDB._1979174488.__1809079725)
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB._1869116189));
                else
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB._700904432));
                break;
                case (UI.FileSystemVShellDB.__259562463)40:
                f = new UI.FileSystemVShellDB._396015938();
                if (UI.FileSystemVShellDB._1979174488.__1809079725)
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB.__29304698));
                else
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB._952761744));
                break;
                case (UI.FileSystemVShellDB.__259562463)41:
                f = new UI.FileSystemVShellDB._1456829666();
                if (UI.FileSystemVShellDB._1979174488.__1809079725)
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB.__1729126986));
                else
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB._612509332));
                break;
                case (UI.FileSystemVShellDB.__259562463)42:
                f = new UI.FileSystemVShellDB._1954612334();
                if (UI.FileSystemVShellDB._1979174488.__1809079725)
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB._149743565));
                else
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB.__1923532010));
                break;
                case (UI.FileSystemVShellDB.__259562463)43:
                f = new UI.FileSystemVShellDB.__703360711();
                if (UI.FileSystemVShellDB._1979174488.__1809079725)
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB.__1429889544));
                else
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB.__1613512438));
                break;
                case (UI.FileSystemVShellDB.__259562463)44:
                f = new UI.FileSystemVShellDB._1913659182();
                if (UI.FileSystemVShellDB._1979174488.__1809079725)
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB._21741426));
                else
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB._486677094));
                break;
                case (UI.FileSystemVShellDB.__259562463)45:
                f = new UI.FileSystemVShellDB.__1084651131();
                if (UI.FileSystemVShellDB._1979174488.__1809079725)
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB._986933012));
                else
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB.__819595019));
                break;
                case (UI.FileSystemVShellDB.__259562463)46:
                f = new UI.FileSystemVShellDB.__1645261588();
                if (UI.FileSystemVShellDB._1979174488.__1809079725)
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB._2126826182));
                else
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB.__1873541159));
                break;
                // The _ext_ kinds open the same root and Data types as their base kinds: 76 and 78
                // as 38, 77 as 5, 84 as 2 and 85 as 6.
                case (UI.FileSystemVShellDB.__259562463)76:
                f = new UI.FileSystemVShellDB._1778670975();
                if (UI.FileSystemVShellDB._1979174488.__1809079725)
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB.__415678432));
                else
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB.__1706816297));
                break;
                case (UI.FileSystemVShellDB.__259562463)47:
                f = new UI.FileSystemVShellDB.__617382164();
                if (UI.FileSystemVShellDB._1979174488.__1809079725)
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB._819156933));
                else
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB.__2076189705));
                break;
                case (UI.FileSystemVShellDB.__259562463)77:
                f = new UI.FileSystemVShellDB.__1238633286();
                if (UI.FileSystemVShellDB._1979174488.__1809079725)
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB.__1446290718));
                else
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB._855872210));
                break;
                case (UI.FileSystemVShellDB.__259562463)78:
                f = new UI.FileSystemVShellDB._1778670975();
                if (UI.FileSystemVShellDB._1979174488.__1809079725)
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB.__415678432));
                else
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB.__1706816297));
                break;
                case (UI.FileSystemVShellDB.__259562463)48:
                f = new UI.FileSystemVShellDB.__300970932();
                if (UI.FileSystemVShellDB._1979174488.__1809079725)
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB.__2028152591));
                else
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB._1953709719));
                break;
                case (UI.FileSystemVShellDB.__259562463)49:
                f = new UI.FileSystemVShellDB.__959973112();
                if (UI.FileSystemVShellDB._1979174488.__1809079725)
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB.__1630601765));
                else
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB.__2006312212));
                break;
                case (UI.FileSystemVShellDB.__259562463)50:
                f = new UI.FileSystemVShellDB.__977221536();
                if (UI.FileSystemVShellDB._1979174488.__1809079725)
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB.__612869247));
                else
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB.__740542410));
                break;
                case (UI.FileSystemVShellDB.__259562463)51:
                f = new UI.FileSystemVShellDB._263399443();
                if (UI.FileSystemVShellDB._1979174488.__1809079725)
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB.__1652587840));
                else
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB._1183005907));
                break;
                case (UI.FileSystemVShellDB.__259562463)52:
                f = new UI.FileSystemVShellDB._177598093();
                if (UI.FileSystemVShellDB._1979174488.__1809079725)
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB.__680647526));
                else
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB._308124726));
                break;
                case (UI.FileSystemVShellDB.__259562463)53:
                f = new UI.FileSystemVShellDB.__1410077832();
                if (UI.FileSystemVShellDB._1979174488.__1809079725)
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB.__1686675341));
                else
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB._549854813));
                break;
                case (UI.FileSystemVShellDB.__259562463)54:
                f = new UI.FileSystemVShellDB._32661604();
                if (UI.FileSystemVShellDB._1979174488.__1809079725)
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB.__1104573715));
                else
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB._1984591984));
                break;
                case (UI.FileSystemVShellDB.__259562463)55:
                f = new UI.FileSystemVShellDB.__1922072800();
                if (UI.FileSystemVShellDB._1979174488.__1809079725)
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB._2100209256));
                else
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB.__272070248));
                break;
                case (UI.FileSystemVShellDB.__259562463)56:
                f = new UI.FileSystemVShellDB._134491897();
                if (UI.FileSystemVShellDB._1979174488.__1809079725)
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB.__1380404588));
                else
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB.__1700616373));
                break;
                case (UI.FileSystemVShellDB.__259562463)57:
                f = new UI.FileSystemVShellDB.__951694683();
                if (UI.FileSystemVShellDB._1979174488.__1809079725)
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB.__627103119));
                else
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB.__493918574));
                break;
                case (UI.FileSystemVShellDB.__259562463)84:
                f = new UI.FileSystemVShellDB.__1122614027();
                if (UI.FileSystemVShellDB._1979174488.__1809079725)
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB._1718287007));
                else
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB.__332961786));
                break;
                case (UI.FileSystemVShellDB.__259562463)85:
                f = new UI.FileSystemVShellDB.__1547677682();
                if (UI.FileSystemVShellDB._1979174488.__1809079725)
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB.__1071430194));
                else
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB._405630810));
                break;
                case (UI.FileSystemVShellDB.__259562463)58:
                f = new UI.FileSystemVShellDB._2025095391();
                if (UI.FileSystemVShellDB._1979174488.__1809079725)
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB._1656143346));
                else
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB.__688624751));
                break;
                case (UI.FileSystemVShellDB.__259562463)59:
                f = new UI.FileSystemVShellDB._193265341();
                if (UI.FileSystemVShellDB._1979174488.__1809079725)
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB._2044481651));
                else
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB._731089975));
                break;
                case (UI.FileSystemVShellDB.__259562463)60:
                f = new UI.FileSystemVShellDB.__1743433754();
                if (UI.FileSystemVShellDB._1979174488.__1809079725)
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB._629848755));
                else
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB._1522825215));
                break;
                case (UI.FileSystemVShellDB.__259562463)61:
                f = new UI.FileSystemVShellDB._1983727516();
                if (UI.FileSystemVShellDB._1979174488.__1809079725)
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB._573555891));
                else
                    wnd = new __1571139210(f, typeof(Data.FileSystemVShellDB._102666058));
                break;
            }
            // wnd is null here only for a kind with no case above.
            if (wnd != null)
            {
                wnd.__766612239 = SaveAsName;
                wnd._919083631 = InitExpr;
                wnd._1887980178 = SaveAsHandler;
                wnd._1573994154 = true;
                wnd.ShowDialog();
                // Outputs are copied only when _1151876238 is set. Otherwise they keep the
                // defaults set at entry, and SaveAsName keeps the caller's value.
                if (wnd._1151876238)
                {
                    Cancelled = false;
                    ExprStr = wnd._919083631;
                    SaveAsName = wnd.__766612239;
                    // The filter returned is read from the window's __2028713705, not taken from
                    // f.
                    return wnd.__2028713705;
                }
            }
            return null;
        }
    }
}
