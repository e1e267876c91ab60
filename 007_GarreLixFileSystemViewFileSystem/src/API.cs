/*
 * Builds and refreshes grouped, paged entry sets for seven set kinds, and answers lookup questions
 * about entity kinds. LoadSet and UpdateSet both pick one static object under
 * UI.FileSystemVShellDB._1979174488 by Kind, set its sort choice and filter, then call _852933004
 * for page after page until _1775006557 reads false. Each fetched group becomes a group object,
 * and each of its items becomes an entry held both in that group and in the set's flat list.
 * UpdateSet works on a set built earlier and matches its old entries against the fresh ones; it
 * first calls ReloadSet, which clears three flags per kind on _1979174488.__530789121. Sort,
 * filter and paging state live on the static objects, so each call for a Kind overwrites what the
 * previous call for that Kind left there. The other methods are fixed tables keyed by the
 * entity-kind enum: a name, a new filter root, the chain of more general kinds, and the more
 * specialised kinds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarreLix.FileSystem.Data;

namespace GarreLix.FileSystem.View.FileSystemVShellDB
{
    public static partial class API
    {
        /// <summary>
        /// Creates a new set for Kind 1 to 7 and fills it with every group and entry that the
        /// matching static object yields, page by page; any other Kind returns null. SortIndex
        /// picks which element of that object's __1082002618 becomes _1372249341. InitFilterExpr is
        /// parsed into a filter when it is not empty. WindowSize is passed unchanged to every page
        /// request. A null return can also mean that a page request failed. In that case the partly
        /// built set is dropped, but the sort and filter already applied to the static object stay
        /// in place.
        /// </summary>
        public static UI.FileSystemVShellDB._2130225802 LoadSet(UI.FileSystemVShellDB.__1916223759 Kind,
          int WindowSize = 100, int SortIndex = -1, string InitFilterExpr = null)
        {
            // temp is a fresh, empty filter root of the type GetFilterRoot returns for this case's
            // entity kind. The parser takes it as its starting point, and only the returned parsed
            // value is handed to _1193233443.
            UI.FileSystemVShellDB.__1613773853 temp, parsed;
            bool fail, ok;
            // Each case assigns this before it is read. The default branch returns null directly
            // instead of reaching the final return.
            UI.FileSystemVShellDB._2130225802 result = null;
            // Each Kind has its own static object and stamps a fixed entity kind on the result: 1
            // uses _1511113532 and kind 7, 2 uses __1415833217 and kind 8, 3 uses _1896272572 and
            // kind 11, 4 uses _608999875 and kind 41, 5 uses _1113136346 and kind 53, 6 uses
            // __621734210 and kind 56, and 7 uses _825940725 and kind 60. Apart from these and the
            // group, item and filter types, the seven bodies are identical, so a change made to
            // one must be repeated in all.
            switch (Kind)
            {
                // Kind 1 uses static object _1511113532, groups of type __2063261224 holding items
                // of type _1763218623, and entity kind 7.
                case (UI.FileSystemVShellDB.__1916223759)1:
                // Selects the element whose __181858359 equals SortIndex. SingleOrDefault throws
                // InvalidOperationException if two elements share that number, and yields null
                // when none does. With the default SortIndex of -1 the result is null unless some
                // element actually carries -1.
                UI.FileSystemVShellDB._1979174488._1511113532._1372249341 = UI.FileSystemVShellDB._1979174488._1511113532.__1082002618.Where(d => d.__181858359 == SortIndex).SingleOrDefault();
                // When nothing matched, the first element is used. First() throws if __1082002618
                // is empty, so the object must expose at least one element before LoadSet runs.
                if (UI.FileSystemVShellDB._1979174488._1511113532._1372249341 == null)
                    UI.FileSystemVShellDB._1979174488._1511113532._1372249341 = UI.FileSystemVShellDB._1979174488._1511113532.__1082002618.First();
                // A null or empty expression skips parsing and goes straight to the no-argument
                // form of _1193233443.
                if (!String.IsNullOrEmpty(InitFilterExpr))
                {
                    // This is the same type GetFilterRoot returns for entity kind 7, the kind
                    // stamped on the result below.
                    temp = new UI.FileSystemVShellDB.__1996979252();
                    // fail reports whether parsing went wrong, and parsed is used only when fail
                    // is false.
                    parsed = UI.FileSystemVShellDB._1648551608.__149705280(temp, InitFilterExpr, out fail);
                    // A bad expression is not reported to the caller. The no-argument overload
                    // runs instead, exactly as if InitFilterExpr had been empty, and loading goes
                    // on.
                    if (!fail)
                        UI.FileSystemVShellDB._1979174488._1511113532._1193233443(parsed);
                    else
                        UI.FileSystemVShellDB._1979174488._1511113532._1193233443();
                }
                else
                    UI.FileSystemVShellDB._1979174488._1511113532._1193233443();
                // The set object comes from the factory method on __467166085. Its group list is
                // emptied just below, before any group is added.
                result = UI.FileSystemVShellDB._1979174488.__467166085._1730369528();
                // LoadSet sets this to true on every set it returns; UpdateSet never assigns it.
                result.__1753194499 = true;
                // GetEntityKindStr maps entity kind 7 to "accountsystem", and GetFilterRoot maps
                // it to the filter root type created above.
                result._342056737 = (UI.FileSystemVShellDB.__259562463)7;
                // LoadSet fills the per-group lists, result._693026815 and result._2132967262 (the
                // groups' entries in page order), where UpdateSet reads the old entries from.
                result._693026815.Clear();
                // The set records which static object produced it; UpdateSet assigns that same
                // object again when it rebuilds the set.
                result.__1583061360 = UI.FileSystemVShellDB._1979174488._1511113532;
                // The group buffer is set to null before the first request, the same reset
                // UpdateSet performs, so it holds nothing from an earlier call when _852933004
                // first runs.
                UI.FileSystemVShellDB._1979174488._1511113532._1427964200 = null;
                // This is a do-while, so at least one page is requested even if _1775006557 is
                // already false. Paging ends as soon as it reads false after a request.
                do
                {
                    // After each call the loop reads the groups left in _1427964200. If ok is
                    // false, LoadSet returns null at once, and groups built from earlier pages are
                    // lost along with the result.
                    UI.FileSystemVShellDB._1979174488._1511113532._852933004(WindowSize, out ok);
                    if (!ok)
                        return null;
                    // Groups are added in the order the buffer yields them, page after page, so
                    // result._693026815 ends up in fetch order.
                    foreach (UI.FileSystemVShellDB.__2063261224 item in UI.FileSystemVShellDB._1979174488._1511113532._1427964200)
                    {
                        // The new group is created with result as its owner and the fetched group
                        // as its source. The leading argument is null in every case.
                        var cate = UI.FileSystemVShellDB._1979174488.__467166085.__1198315509(null, result, item);
                        // Emptied first so the group's list ends up holding exactly the entries
                        // added in the loop below.
                        cate._2132967262.Clear();
                        // Example: two pages, the first with groups G1 (items a, b) and G2 (item
                        // c) and the second with G3 (item d), give result._693026815 = G1, G2, G3
                        // and result._2132967262 = a, b, c, d.
                        foreach (UI.FileSystemVShellDB._1763218623 item2 in item.Items)
                        {
                            // The group builds each entry itself, with the group as owner and the
                            // fetched item as source.
                            var entry = cate.__877720160(null, cate, item2);
                            cate._2132967262.Add(entry);
                            // UpdateSet later copies this flat list and matches against it, so an
                            // entry missing here would never be found as an old counterpart.
                            result._2132967262.Add(entry);
                        }
                        // Added after its entries are in place, once per fetched group, including
                        // groups whose Items is empty.
                        result._693026815.Add(cate);
                    }
                }
                while (UI.FileSystemVShellDB._1979174488._1511113532._1775006557);
                // The break is reached only after the last page was read with every request
                // succeeding.
                break;
                // Kind 2 uses static object __1415833217, groups __1988366743 holding items
                // _761961234, and entity kind 8; the steps are the same as for kind 1.
                case (UI.FileSystemVShellDB.__1916223759)2:
                // Duplicates in __181858359 make SingleOrDefault throw here too, and a SortIndex
                // that no element carries falls back to the first element.
                UI.FileSystemVShellDB._1979174488.__1415833217._1372249341 = UI.FileSystemVShellDB._1979174488.__1415833217.__1082002618.Where(d => d.__181858359 == SortIndex).SingleOrDefault();
                if (UI.FileSystemVShellDB._1979174488.__1415833217._1372249341 == null)
                    UI.FileSystemVShellDB._1979174488.__1415833217._1372249341 = UI.FileSystemVShellDB._1979174488.__1415833217.__1082002618.First();
                if (!String.IsNullOrEmpty(InitFilterExpr))
                {
                    // __1040749914 is the root type GetFilterRoot gives for entity kind 8.
                    temp = new UI.FileSystemVShellDB.__1040749914();
                    parsed = UI.FileSystemVShellDB._1648551608.__149705280(temp, InitFilterExpr, out fail);
                    // An expression that does not parse falls back silently to the no-argument
                    // filter call, just as an empty one would.
                    if (!fail)
                        UI.FileSystemVShellDB._1979174488.__1415833217._1193233443(parsed);
                    else
                        UI.FileSystemVShellDB._1979174488.__1415833217._1193233443();
                }
                else
                    UI.FileSystemVShellDB._1979174488.__1415833217._1193233443();
                result = UI.FileSystemVShellDB._1979174488.__467166085._1730369528();
                result.__1753194499 = true;
                // Entity kind 8 reads as "applcontext" in GetEntityKindStr.
                result._342056737 = (UI.FileSystemVShellDB.__259562463)8;
                result._693026815.Clear();
                result.__1583061360 = UI.FileSystemVShellDB._1979174488.__1415833217;
                // The reset applies to __1415833217's buffer only; the other static objects keep
                // whatever they hold.
                UI.FileSystemVShellDB._1979174488.__1415833217._1427964200 = null;
                do
                {
                    // A failed page request returns null for this kind too, with the sort and
                    // filter of __1415833217 left as set above.
                    UI.FileSystemVShellDB._1979174488.__1415833217._852933004(WindowSize, out ok);
                    if (!ok)
                        return null;
                    foreach (UI.FileSystemVShellDB.__1988366743 item in UI.FileSystemVShellDB._1979174488.__1415833217._1427964200)
                    {
                        var cate = UI.FileSystemVShellDB._1979174488.__467166085.__1198315509(null, result, item);
                        cate._2132967262.Clear();
                        foreach (UI.FileSystemVShellDB._761961234 item2 in item.Items)
                        {
                            var entry = cate.__877720160(null, cate, item2);
                            cate._2132967262.Add(entry);
                            result._2132967262.Add(entry);
                        }
                        result._693026815.Add(cate);
                    }
                }
                while (UI.FileSystemVShellDB._1979174488.__1415833217._1775006557);
                break;
                // Kind 3 uses static object _1896272572, groups __1541217268 holding items
                // __1205712578, and entity kind 11.
                case (UI.FileSystemVShellDB.__1916223759)3:
                UI.FileSystemVShellDB._1979174488._1896272572._1372249341 = UI.FileSystemVShellDB._1979174488._1896272572.__1082002618.Where(d => d.__181858359 == SortIndex).SingleOrDefault();
                if (UI.FileSystemVShellDB._1979174488._1896272572._1372249341 == null)
                    UI.FileSystemVShellDB._1979174488._1896272572._1372249341 = UI.FileSystemVShellDB._1979174488._1896272572.__1082002618.First();
                if (!String.IsNullOrEmpty(InitFilterExpr))
                {
                    // __968214477 is GetFilterRoot's root type for entity kind 11.
                    temp = new UI.FileSystemVShellDB.__968214477();
                    parsed = UI.FileSystemVShellDB._1648551608.__149705280(temp, InitFilterExpr, out fail);
                    if (!fail)
                        UI.FileSystemVShellDB._1979174488._1896272572._1193233443(parsed);
                    else
                        UI.FileSystemVShellDB._1979174488._1896272572._1193233443();
                }
                else
                    UI.FileSystemVShellDB._1979174488._1896272572._1193233443();
                result = UI.FileSystemVShellDB._1979174488.__467166085._1730369528();
                result.__1753194499 = true;
                // Entity kind 11 reads as "entrycategory" in GetEntityKindStr.
                result._342056737 = (UI.FileSystemVShellDB.__259562463)11;
                result._693026815.Clear();
                result.__1583061360 = UI.FileSystemVShellDB._1979174488._1896272572;
                UI.FileSystemVShellDB._1979174488._1896272572._1427964200 = null;
                do
                {
                    UI.FileSystemVShellDB._1979174488._1896272572._852933004(WindowSize, out ok);
                    if (!ok)
                        return null;
                    foreach (UI.FileSystemVShellDB.__1541217268 item in UI.FileSystemVShellDB._1979174488._1896272572._1427964200)
                    {
                        // As in the other cases, each fetched __1541217268 group gets a new group
                        // object owned by result.
                        var cate = UI.FileSystemVShellDB._1979174488.__467166085.__1198315509(null, result, item);
                        cate._2132967262.Clear();
                        foreach (UI.FileSystemVShellDB.__1205712578 item2 in item.Items)
                        {
                            var entry = cate.__877720160(null, cate, item2);
                            cate._2132967262.Add(entry);
                            result._2132967262.Add(entry);
                        }
                        result._693026815.Add(cate);
                    }
                }
                while (UI.FileSystemVShellDB._1979174488._1896272572._1775006557);
                break;
                // Kind 4 uses static object _608999875, groups __323746136 holding items
                // _441868120, and entity kind 41.
                case (UI.FileSystemVShellDB.__1916223759)4:
                UI.FileSystemVShellDB._1979174488._608999875._1372249341 = UI.FileSystemVShellDB._1979174488._608999875.__1082002618.Where(d => d.__181858359 == SortIndex).SingleOrDefault();
                if (UI.FileSystemVShellDB._1979174488._608999875._1372249341 == null)
                    UI.FileSystemVShellDB._1979174488._608999875._1372249341 = UI.FileSystemVShellDB._1979174488._608999875.__1082002618.First();
                if (!String.IsNullOrEmpty(InitFilterExpr))
                {
                    // _1456829666 is GetFilterRoot's root type for entity kind 41.
                    temp = new UI.FileSystemVShellDB._1456829666();
                    parsed = UI.FileSystemVShellDB._1648551608.__149705280(temp, InitFilterExpr, out fail);
                    if (!fail)
                        UI.FileSystemVShellDB._1979174488._608999875._1193233443(parsed);
                    else
                        UI.FileSystemVShellDB._1979174488._608999875._1193233443();
                }
                else
                    UI.FileSystemVShellDB._1979174488._608999875._1193233443();
                result = UI.FileSystemVShellDB._1979174488.__467166085._1730369528();
                result.__1753194499 = true;
                // Entity kind 41 reads as "filesystype" in GetEntityKindStr.
                result._342056737 = (UI.FileSystemVShellDB.__259562463)41;
                result._693026815.Clear();
                result.__1583061360 = UI.FileSystemVShellDB._1979174488._608999875;
                UI.FileSystemVShellDB._1979174488._608999875._1427964200 = null;
                do
                {
                    // Same failure rule: a false ok drops the set for this kind and returns null.
                    UI.FileSystemVShellDB._1979174488._608999875._852933004(WindowSize, out ok);
                    if (!ok)
                        return null;
                    foreach (UI.FileSystemVShellDB.__323746136 item in UI.FileSystemVShellDB._1979174488._608999875._1427964200)
                    {
                        var cate = UI.FileSystemVShellDB._1979174488.__467166085.__1198315509(null, result, item);
                        cate._2132967262.Clear();
                        foreach (UI.FileSystemVShellDB._441868120 item2 in item.Items)
                        {
                            var entry = cate.__877720160(null, cate, item2);
                            cate._2132967262.Add(entry);
                            // Each _441868120 item's entry goes into both the group and the flat
                            // list, which keeps UpdateSet's later matching complete.
                            result._2132967262.Add(entry);
                        }
                        result._693026815.Add(cate);
                    }
                }
                while (UI.FileSystemVShellDB._1979174488._608999875._1775006557);
                break;
                // Kind 5 uses static object _1113136346, groups __360944247 holding items
                // __609364910, and entity kind 53.
                case (UI.FileSystemVShellDB.__1916223759)5:
                UI.FileSystemVShellDB._1979174488._1113136346._1372249341 = UI.FileSystemVShellDB._1979174488._1113136346.__1082002618.Where(d => d.__181858359 == SortIndex).SingleOrDefault();
                if (UI.FileSystemVShellDB._1979174488._1113136346._1372249341 == null)
                    UI.FileSystemVShellDB._1979174488._1113136346._1372249341 = UI.FileSystemVShellDB._1979174488._1113136346.__1082002618.First();
                if (!String.IsNullOrEmpty(InitFilterExpr))
                {
                    // __1410077832 is GetFilterRoot's root type for entity kind 53.
                    temp = new UI.FileSystemVShellDB.__1410077832();
                    parsed = UI.FileSystemVShellDB._1648551608.__149705280(temp, InitFilterExpr, out fail);
                    if (!fail)
                        UI.FileSystemVShellDB._1979174488._1113136346._1193233443(parsed);
                    else
                        UI.FileSystemVShellDB._1979174488._1113136346._1193233443();
                }
                else
                    UI.FileSystemVShellDB._1979174488._1113136346._1193233443();
                result = UI.FileSystemVShellDB._1979174488.__467166085._1730369528();
                result.__1753194499 = true;
                // Entity kind 53 reads as "folderroot" in GetEntityKindStr.
                result._342056737 = (UI.FileSystemVShellDB.__259562463)53;
                result._693026815.Clear();
                result.__1583061360 = UI.FileSystemVShellDB._1979174488._1113136346;
                // The buffer reset comes after the sort and filter are applied, so the first page
                // is requested with both already in place.
                UI.FileSystemVShellDB._1979174488._1113136346._1427964200 = null;
                do
                {
                    UI.FileSystemVShellDB._1979174488._1113136346._852933004(WindowSize, out ok);
                    if (!ok)
                        return null;
                    foreach (UI.FileSystemVShellDB.__360944247 item in UI.FileSystemVShellDB._1979174488._1113136346._1427964200)
                    {
                        var cate = UI.FileSystemVShellDB._1979174488.__467166085.__1198315509(null, result, item);
                        cate._2132967262.Clear();
                        foreach (UI.FileSystemVShellDB.__609364910 item2 in item.Items)
                        {
                            var entry = cate.__877720160(null, cate, item2);
                            cate._2132967262.Add(entry);
                            result._2132967262.Add(entry);
                        }
                        result._693026815.Add(cate);
                    }
                }
                while (UI.FileSystemVShellDB._1979174488._1113136346._1775006557);
                break;
                // Kind 6 uses static object __621734210, groups _1396853760 holding items
                // _269346493, and entity kind 56.
                case (UI.FileSystemVShellDB.__1916223759)6:
                UI.FileSystemVShellDB._1979174488.__621734210._1372249341 = UI.FileSystemVShellDB._1979174488.__621734210.__1082002618.Where(d => d.__181858359 == SortIndex).SingleOrDefault();
                if (UI.FileSystemVShellDB._1979174488.__621734210._1372249341 == null)
                    UI.FileSystemVShellDB._1979174488.__621734210._1372249341 = UI.FileSystemVShellDB._1979174488.__621734210.__1082002618.First();
                if (!String.IsNullOrEmpty(InitFilterExpr))
                {
                    // _134491897 is GetFilterRoot's root type for entity kind 56.
                    temp = new UI.FileSystemVShellDB._134491897();
                    parsed = UI.FileSystemVShellDB._1648551608.__149705280(temp, InitFilterExpr, out fail);
                    if (!fail)
                        UI.FileSystemVShellDB._1979174488.__621734210._1193233443(parsed);
                    else
                        UI.FileSystemVShellDB._1979174488.__621734210._1193233443();
                }
                else
                    UI.FileSystemVShellDB._1979174488.__621734210._1193233443();
                result = UI.FileSystemVShellDB._1979174488.__467166085._1730369528();
                result.__1753194499 = true;
                // Entity kind 56 reads as "remotesite" in GetEntityKindStr.
                result._342056737 = (UI.FileSystemVShellDB.__259562463)56;
                result._693026815.Clear();
                result.__1583061360 = UI.FileSystemVShellDB._1979174488.__621734210;
                UI.FileSystemVShellDB._1979174488.__621734210._1427964200 = null;
                do
                {
                    // WindowSize goes to __621734210 unchanged on every round of the loop.
                    UI.FileSystemVShellDB._1979174488.__621734210._852933004(WindowSize, out ok);
                    if (!ok)
                        return null;
                    foreach (UI.FileSystemVShellDB._1396853760 item in UI.FileSystemVShellDB._1979174488.__621734210._1427964200)
                    {
                        var cate = UI.FileSystemVShellDB._1979174488.__467166085.__1198315509(null, result, item);
                        cate._2132967262.Clear();
                        foreach (UI.FileSystemVShellDB._269346493 item2 in item.Items)
                        {
                            var entry = cate.__877720160(null, cate, item2);
                            cate._2132967262.Add(entry);
                            result._2132967262.Add(entry);
                        }
                        result._693026815.Add(cate);
                    }
                }
                while (UI.FileSystemVShellDB._1979174488.__621734210._1775006557);
                break;
                // Kind 7 uses static object _825940725, groups _1596328890 holding items
                // _1812254322, and entity kind 60.
                case (UI.FileSystemVShellDB.__1916223759)7:
                UI.FileSystemVShellDB._1979174488._825940725._1372249341 = UI.FileSystemVShellDB._1979174488._825940725.__1082002618.Where(d => d.__181858359 == SortIndex).SingleOrDefault();
                if (UI.FileSystemVShellDB._1979174488._825940725._1372249341 == null)
                    UI.FileSystemVShellDB._1979174488._825940725._1372249341 = UI.FileSystemVShellDB._1979174488._825940725.__1082002618.First();
                if (!String.IsNullOrEmpty(InitFilterExpr))
                {
                    // __1743433754 is GetFilterRoot's root type for entity kind 60.
                    temp = new UI.FileSystemVShellDB.__1743433754();
                    parsed = UI.FileSystemVShellDB._1648551608.__149705280(temp, InitFilterExpr, out fail);
                    if (!fail)
                        UI.FileSystemVShellDB._1979174488._825940725._1193233443(parsed);
                    else
                        UI.FileSystemVShellDB._1979174488._825940725._1193233443();
                }
                else
                    UI.FileSystemVShellDB._1979174488._825940725._1193233443();
                result = UI.FileSystemVShellDB._1979174488.__467166085._1730369528();
                result.__1753194499 = true;
                // Entity kind 60 reads as "securitysystem" in GetEntityKindStr.
                result._342056737 = (UI.FileSystemVShellDB.__259562463)60;
                result._693026815.Clear();
                result.__1583061360 = UI.FileSystemVShellDB._1979174488._825940725;
                UI.FileSystemVShellDB._1979174488._825940725._1427964200 = null;
                do
                {
                    UI.FileSystemVShellDB._1979174488._825940725._852933004(WindowSize, out ok);
                    if (!ok)
                        return null;
                    foreach (UI.FileSystemVShellDB._1596328890 item in UI.FileSystemVShellDB._1979174488._825940725._1427964200)
                    {
                        var cate = UI.FileSystemVShellDB._1979174488.__467166085.__1198315509(null, result, item);
                        cate._2132967262.Clear();
                        foreach (UI.FileSystemVShellDB._1812254322 item2 in item.Items)
                        {
                            var entry = cate.__877720160(null, cate, item2);
                            cate._2132967262.Add(entry);
                            result._2132967262.Add(entry);
                        }
                        result._693026815.Add(cate);
                    }
                }
                while (UI.FileSystemVShellDB._1979174488._825940725._1775006557);
                break;
                // Kinds outside 1 to 7 get null without any static object being touched.
                default:
                return null;
            }
            // Reached only by a case that finished its paging loop without a failed request.
            return result;
        }

        /// <summary>
        /// Rebuilds an existing set in place for Kind 1 to 7 and keeps old entry objects where it
        /// can. After ReloadSet and the same sort and filter setup as LoadSet, plus a call to
        /// _1231480151, it copies the set's flat entry list, empties both of the set's lists and
        /// pages through the static object again. Each fresh item is matched against that copy
        /// through _960416491._1045495785. Matched old entries are usually kept; old entries left
        /// unmatched and brand-new entries are passed to the set at the end. Any other Kind leaves
        /// the set untouched.
        /// </summary>
        public static void UpdateSet(UI.FileSystemVShellDB.__1916223759 Kind, UI.FileSystemVShellDB._2130225802 set,
          int WindowSize = 100, int SortIndex = -1, string InitFilterExpr = null)
        {
            UI.FileSystemVShellDB.__1613773853 temp, parsed;
            bool fail, ok;
            // entries holds the old entries still waiting for a match, and remlist collects the
            // new entries that matched none.
            List<UI.FileSystemVShellDB.__874940474> entries, remlist;
            remlist = new List<UI.FileSystemVShellDB.__874940474>();
            // Runs first, so this kind's three flags on __530789121 are already false while the
            // set is rebuilt. For any other Kind it changes nothing.
            ReloadSet(Kind);
            switch (Kind)
            {
                // Kind 1 matches against _1511113532, with items of type _1763218623 and groups of
                // type __2063261224.
                case (UI.FileSystemVShellDB.__1916223759)1:
                // The choice works as in LoadSet: duplicates make SingleOrDefault throw, and a
                // SortIndex that nothing carries falls back to the first element.
                UI.FileSystemVShellDB._1979174488._1511113532._1372249341 = UI.FileSystemVShellDB._1979174488._1511113532.__1082002618.Where(d => d.__181858359 == SortIndex).SingleOrDefault();
                if (UI.FileSystemVShellDB._1979174488._1511113532._1372249341 == null)
                    UI.FileSystemVShellDB._1979174488._1511113532._1372249341 = UI.FileSystemVShellDB._1979174488._1511113532.__1082002618.First();
                // Runs on the static object after the sort element is chosen and before any filter
                // is applied; LoadSet makes no such call.
                UI.FileSystemVShellDB._1979174488._1511113532._1231480151();
                // Filter handling matches LoadSet: the text is parsed into a fresh __1996979252
                // root, and the no-argument call is used when the text is empty or fails to parse.
                if (!String.IsNullOrEmpty(InitFilterExpr))
                {
                    temp = new UI.FileSystemVShellDB.__1996979252();
                    parsed = UI.FileSystemVShellDB._1648551608.__149705280(temp, InitFilterExpr, out fail);
                    if (!fail)
                        UI.FileSystemVShellDB._1979174488._1511113532._1193233443(parsed);
                    else
                        UI.FileSystemVShellDB._1979174488._1511113532._1193233443();
                }
                else
                    UI.FileSystemVShellDB._1979174488._1511113532._1193233443();
                // Copies the old flat list before the set's lists are cleared. Without this copy
                // the old entries would be gone and every item would count as new.
                entries = new List<UI.FileSystemVShellDB.__874940474>(set._2132967262);
                remlist = new List<UI.FileSystemVShellDB.__874940474>();
                // Both lists are rebuilt from scratch, so groups are always new objects, while
                // entries may be carried over.
                set._693026815.Clear();
                set._2132967262.Clear();
                // Assigns the same static object LoadSet stores for this kind.
                set.__1583061360 = UI.FileSystemVShellDB._1979174488._1511113532;
                UI.FileSystemVShellDB._1979174488._1511113532._1427964200 = null;
                do
                {
                    // Returning on a failed request leaves the set holding only the groups and
                    // entries built from pages read so far, and neither of the two loops after
                    // paging runs.
                    UI.FileSystemVShellDB._1979174488._1511113532._852933004(WindowSize, out ok);
                    if (!ok)
                        return;
                    foreach (UI.FileSystemVShellDB.__2063261224 item0 in UI.FileSystemVShellDB._1979174488._1511113532._1427964200)
                    {
                        // A new group object is built for every fetched group, with set as owner;
                        // old group objects are never reused.
                        var cate = UI.FileSystemVShellDB._1979174488.__467166085.__1198315509(null, set, item0);
                        cate._2132967262.Clear();
                        foreach (UI.FileSystemVShellDB._1763218623 item1 in item0.Items)
                        {
                            // A fresh entry is built for every item, even when the old one ends up
                            // kept, because the keep-old path still calls
                            // entry1.__902726745(entry0).
                            var entry1 = cate.__877720160(null, cate, item1);
                            // Finds the one old entry whose source item's _960416491 matches
                            // item1's through _1045495785. Every remaining old entry is scanned
                            // for each item, so n items against m old entries take about n × m
                            // comparisons. If two old entries match, SingleOrDefault throws.
                            var entry0 = entries.Where(d => (d.__1583061360 as UI.FileSystemVShellDB._1763218623)._960416491._1045495785(item1._960416491)).SingleOrDefault();
                            // With no old counterpart, the fresh entry is used and also noted in
                            // remlist for the pass at the end.
                            if (entry0 == null)
                            {
                                remlist.Add(entry1);
                                set._2132967262.Add(entry1);
                                cate._2132967262.Add(entry1);
                            }
                            else
                            {
                                // The old entry's _960416491, cast to
                                // Data.FileSystemVShellDB._1152321196, decides which object stays.
                                // When its _52993035 is true, the fresh entry takes the place of
                                // the old one, and the old one is then neither kept nor passed to
                                // either method at the end.
                                if (((Data.FileSystemVShellDB._1152321196)(entry0.__1583061360 as UI.FileSystemVShellDB._1763218623)._960416491)._52993035)
                                {
                                    set._2132967262.Add(entry1);
                                    cate._2132967262.Add(entry1);
                                }
                                else
                                {
                                    // Otherwise the old entry stays in both lists, after the fresh
                                    // entry's __902726745 has been called with it.
                                    entry1.__902726745(entry0);
                                    set._2132967262.Add(entry0);
                                    cate._2132967262.Add(entry0);
                                }
                                // Removing the matched entry means each old entry can match at
                                // most once, and whatever remains after paging matched no fetched
                                // item.
                                entries.Remove(entry0);
                            }
                        }
                        // The group is added after all its items are placed, as in LoadSet, so
                        // group order follows fetch order.
                        set._693026815.Add(cate);
                    }
                }
                while (UI.FileSystemVShellDB._1979174488._1511113532._1775006557);
                // Example: old entries A, B and C, with fetched items matching A and C plus a new
                // item D, leave entries = B and remlist = D. So B goes to __977341206, then D goes
                // to _251033870. Old leftovers are always handled before new entries.
                foreach (UI.FileSystemVShellDB.__874940474 entry in entries)
                {
                    set.__977341206(entry);
                }
                // remlist holds only fresh entries that had no old counterpart, never a fresh
                // entry that took an old one's place through _52993035.
                foreach (UI.FileSystemVShellDB.__874940474 entry in remlist)
                {
                    set._251033870(entry);
                }
                break;
                // Kind 2 matches against __1415833217, with items _761961234 and groups
                // __1988366743; the steps mirror kind 1.
                case (UI.FileSystemVShellDB.__1916223759)2:
                UI.FileSystemVShellDB._1979174488.__1415833217._1372249341 = UI.FileSystemVShellDB._1979174488.__1415833217.__1082002618.Where(d => d.__181858359 == SortIndex).SingleOrDefault();
                if (UI.FileSystemVShellDB._1979174488.__1415833217._1372249341 == null)
                    UI.FileSystemVShellDB._1979174488.__1415833217._1372249341 = UI.FileSystemVShellDB._1979174488.__1415833217.__1082002618.First();
                // As for kind 1, _1231480151 runs between choosing the sort and applying the
                // filter.
                UI.FileSystemVShellDB._1979174488.__1415833217._1231480151();
                if (!String.IsNullOrEmpty(InitFilterExpr))
                {
                    temp = new UI.FileSystemVShellDB.__1040749914();
                    parsed = UI.FileSystemVShellDB._1648551608.__149705280(temp, InitFilterExpr, out fail);
                    if (!fail)
                        UI.FileSystemVShellDB._1979174488.__1415833217._1193233443(parsed);
                    else
                        UI.FileSystemVShellDB._1979174488.__1415833217._1193233443();
                }
                else
                    UI.FileSystemVShellDB._1979174488.__1415833217._1193233443();
                // The copy of the old entries is taken before the clears below, just as for kind
                // 1.
                entries = new List<UI.FileSystemVShellDB.__874940474>(set._2132967262);
                remlist = new List<UI.FileSystemVShellDB.__874940474>();
                set._693026815.Clear();
                set._2132967262.Clear();
                set.__1583061360 = UI.FileSystemVShellDB._1979174488.__1415833217;
                UI.FileSystemVShellDB._1979174488.__1415833217._1427964200 = null;
                do
                {
                    UI.FileSystemVShellDB._1979174488.__1415833217._852933004(WindowSize, out ok);
                    if (!ok)
                        return;
                    foreach (UI.FileSystemVShellDB.__1988366743 item0 in UI.FileSystemVShellDB._1979174488.__1415833217._1427964200)
                    {
                        var cate = UI.FileSystemVShellDB._1979174488.__467166085.__1198315509(null, set, item0);
                        cate._2132967262.Clear();
                        foreach (UI.FileSystemVShellDB._761961234 item1 in item0.Items)
                        {
                            var entry1 = cate.__877720160(null, cate, item1);
                            // Matching casts each old entry's source to _761961234, and
                            // SingleOrDefault throws if two old entries match one item.
                            var entry0 = entries.Where(d => (d.__1583061360 as UI.FileSystemVShellDB._761961234)._960416491._1045495785(item1._960416491)).SingleOrDefault();
                            if (entry0 == null)
                            {
                                remlist.Add(entry1);
                                set._2132967262.Add(entry1);
                                cate._2132967262.Add(entry1);
                            }
                            else
                            {
                                // The same keep-or-replace decision applies, read from the old
                                // entry's _1152321196._52993035.
                                if (((Data.FileSystemVShellDB._1152321196)(entry0.__1583061360 as UI.FileSystemVShellDB._761961234)._960416491)._52993035)
                                {
                                    set._2132967262.Add(entry1);
                                    cate._2132967262.Add(entry1);
                                }
                                else
                                {
                                    entry1.__902726745(entry0);
                                    set._2132967262.Add(entry0);
                                    cate._2132967262.Add(entry0);
                                }
                                entries.Remove(entry0);
                            }
                        }
                        set._693026815.Add(cate);
                    }
                }
                while (UI.FileSystemVShellDB._1979174488.__1415833217._1775006557);
                // Old entries still unmatched after every page are passed one at a time to
                // __977341206.
                foreach (UI.FileSystemVShellDB.__874940474 entry in entries)
                {
                    set.__977341206(entry);
                }
                foreach (UI.FileSystemVShellDB.__874940474 entry in remlist)
                {
                    set._251033870(entry);
                }
                break;
                // Kind 3 matches against _1896272572, with items __1205712578 and groups
                // __1541217268.
                case (UI.FileSystemVShellDB.__1916223759)3:
                UI.FileSystemVShellDB._1979174488._1896272572._1372249341 = UI.FileSystemVShellDB._1979174488._1896272572.__1082002618.Where(d => d.__181858359 == SortIndex).SingleOrDefault();
                if (UI.FileSystemVShellDB._1979174488._1896272572._1372249341 == null)
                    UI.FileSystemVShellDB._1979174488._1896272572._1372249341 = UI.FileSystemVShellDB._1979174488._1896272572.__1082002618.First();
                UI.FileSystemVShellDB._1979174488._1896272572._1231480151();
                if (!String.IsNullOrEmpty(InitFilterExpr))
                {
                    // __968214477 is the root type used for kind 3's filter here, as in LoadSet.
                    temp = new UI.FileSystemVShellDB.__968214477();
                    parsed = UI.FileSystemVShellDB._1648551608.__149705280(temp, InitFilterExpr, out fail);
                    if (!fail)
                        UI.FileSystemVShellDB._1979174488._1896272572._1193233443(parsed);
                    else
                        UI.FileSystemVShellDB._1979174488._1896272572._1193233443();
                }
                else
                    UI.FileSystemVShellDB._1979174488._1896272572._1193233443();
                // The copy is taken before the clears below, as in the other cases.
                entries = new List<UI.FileSystemVShellDB.__874940474>(set._2132967262);
                remlist = new List<UI.FileSystemVShellDB.__874940474>();
                set._693026815.Clear();
                set._2132967262.Clear();
                set.__1583061360 = UI.FileSystemVShellDB._1979174488._1896272572;
                UI.FileSystemVShellDB._1979174488._1896272572._1427964200 = null;
                do
                {
                    UI.FileSystemVShellDB._1979174488._1896272572._852933004(WindowSize, out ok);
                    // A failed request returns with the set only partly rebuilt, and nothing is
                    // passed to __977341206 or _251033870.
                    if (!ok)
                        return;
                    foreach (UI.FileSystemVShellDB.__1541217268 item0 in UI.FileSystemVShellDB._1979174488._1896272572._1427964200)
                    {
                        var cate = UI.FileSystemVShellDB._1979174488.__467166085.__1198315509(null, set, item0);
                        cate._2132967262.Clear();
                        foreach (UI.FileSystemVShellDB.__1205712578 item1 in item0.Items)
                        {
                            var entry1 = cate.__877720160(null, cate, item1);
                            var entry0 = entries.Where(d => (d.__1583061360 as UI.FileSystemVShellDB.__1205712578)._960416491._1045495785(item1._960416491)).SingleOrDefault();
                            if (entry0 == null)
                            {
                                remlist.Add(entry1);
                                set._2132967262.Add(entry1);
                                cate._2132967262.Add(entry1);
                            }
                            else
                            {
                                // The same keep-or-replace rule applies through
                                // _1152321196._52993035 on the matched old entry.
                                if (((Data.FileSystemVShellDB._1152321196)(entry0.__1583061360 as UI.FileSystemVShellDB.__1205712578)._960416491)._52993035)
                                {
                                    set._2132967262.Add(entry1);
                                    cate._2132967262.Add(entry1);
                                }
                                else
                                {
                                    entry1.__902726745(entry0);
                                    set._2132967262.Add(entry0);
                                    cate._2132967262.Add(entry0);
                                }
                                // The removal keeps this old entry from matching a later item and
                                // from counting as a leftover.
                                entries.Remove(entry0);
                            }
                        }
                        set._693026815.Add(cate);
                    }
                }
                while (UI.FileSystemVShellDB._1979174488._1896272572._1775006557);
                foreach (UI.FileSystemVShellDB.__874940474 entry in entries)
                {
                    set.__977341206(entry);
                }
                foreach (UI.FileSystemVShellDB.__874940474 entry in remlist)
                {
                    set._251033870(entry);
                }
                break;
                // Kind 4 matches against _608999875, with items _441868120 and groups __323746136.
                case (UI.FileSystemVShellDB.__1916223759)4:
                UI.FileSystemVShellDB._1979174488._608999875._1372249341 = UI.FileSystemVShellDB._1979174488._608999875.__1082002618.Where(d => d.__181858359 == SortIndex).SingleOrDefault();
                if (UI.FileSystemVShellDB._1979174488._608999875._1372249341 == null)
                    UI.FileSystemVShellDB._1979174488._608999875._1372249341 = UI.FileSystemVShellDB._1979174488._608999875.__1082002618.First();
                // _608999875's _1231480151 runs before its filter is set, matching the order used
                // for the other kinds.
                UI.FileSystemVShellDB._1979174488._608999875._1231480151();
                if (!String.IsNullOrEmpty(InitFilterExpr))
                {
                    temp = new UI.FileSystemVShellDB._1456829666();
                    parsed = UI.FileSystemVShellDB._1648551608.__149705280(temp, InitFilterExpr, out fail);
                    if (!fail)
                        UI.FileSystemVShellDB._1979174488._608999875._1193233443(parsed);
                    else
                        UI.FileSystemVShellDB._1979174488._608999875._1193233443();
                }
                else
                    UI.FileSystemVShellDB._1979174488._608999875._1193233443();
                entries = new List<UI.FileSystemVShellDB.__874940474>(set._2132967262);
                remlist = new List<UI.FileSystemVShellDB.__874940474>();
                set._693026815.Clear();
                set._2132967262.Clear();
                set.__1583061360 = UI.FileSystemVShellDB._1979174488._608999875;
                UI.FileSystemVShellDB._1979174488._608999875._1427964200 = null;
                do
                {
                    UI.FileSystemVShellDB._1979174488._608999875._852933004(WindowSize, out ok);
                    // A failed request here also ends the rebuild early and leaves the set partly
                    // filled.
                    if (!ok)
                        return;
                    foreach (UI.FileSystemVShellDB.__323746136 item0 in UI.FileSystemVShellDB._1979174488._608999875._1427964200)
                    {
                        var cate = UI.FileSystemVShellDB._1979174488.__467166085.__1198315509(null, set, item0);
                        cate._2132967262.Clear();
                        foreach (UI.FileSystemVShellDB._441868120 item1 in item0.Items)
                        {
                            var entry1 = cate.__877720160(null, cate, item1);
                            var entry0 = entries.Where(d => (d.__1583061360 as UI.FileSystemVShellDB._441868120)._960416491._1045495785(item1._960416491)).SingleOrDefault();
                            if (entry0 == null)
                            {
                                // A fresh _441868120 item with no old counterpart is queued in
                                // remlist and used at once in both lists.
                                remlist.Add(entry1);
                                set._2132967262.Add(entry1);
                                cate._2132967262.Add(entry1);
                            }
                            else
                            {
                                if (((Data.FileSystemVShellDB._1152321196)(entry0.__1583061360 as UI.FileSystemVShellDB._441868120)._960416491)._52993035)
                                {
                                    set._2132967262.Add(entry1);
                                    cate._2132967262.Add(entry1);
                                }
                                else
                                {
                                    entry1.__902726745(entry0);
                                    set._2132967262.Add(entry0);
                                    cate._2132967262.Add(entry0);
                                }
                                // After this removal, entries shrinks by one, so later scans get
                                // shorter.
                                entries.Remove(entry0);
                            }
                        }
                        set._693026815.Add(cate);
                    }
                }
                while (UI.FileSystemVShellDB._1979174488._608999875._1775006557);
                foreach (UI.FileSystemVShellDB.__874940474 entry in entries)
                {
                    set.__977341206(entry);
                }
                foreach (UI.FileSystemVShellDB.__874940474 entry in remlist)
                {
                    set._251033870(entry);
                }
                break;
                // Kind 5 matches against _1113136346, with items __609364910 and groups
                // __360944247.
                case (UI.FileSystemVShellDB.__1916223759)5:
                UI.FileSystemVShellDB._1979174488._1113136346._1372249341 = UI.FileSystemVShellDB._1979174488._1113136346.__1082002618.Where(d => d.__181858359 == SortIndex).SingleOrDefault();
                if (UI.FileSystemVShellDB._1979174488._1113136346._1372249341 == null)
                    UI.FileSystemVShellDB._1979174488._1113136346._1372249341 = UI.FileSystemVShellDB._1979174488._1113136346.__1082002618.First();
                UI.FileSystemVShellDB._1979174488._1113136346._1231480151();
                if (!String.IsNullOrEmpty(InitFilterExpr))
                {
                    temp = new UI.FileSystemVShellDB.__1410077832();
                    parsed = UI.FileSystemVShellDB._1648551608.__149705280(temp, InitFilterExpr, out fail);
                    if (!fail)
                        UI.FileSystemVShellDB._1979174488._1113136346._1193233443(parsed);
                    else
                        UI.FileSystemVShellDB._1979174488._1113136346._1193233443();
                }
                else
                    UI.FileSystemVShellDB._1979174488._1113136346._1193233443();
                // Old entries are copied before the set's lists are emptied.
                entries = new List<UI.FileSystemVShellDB.__874940474>(set._2132967262);
                remlist = new List<UI.FileSystemVShellDB.__874940474>();
                set._693026815.Clear();
                set._2132967262.Clear();
                set.__1583061360 = UI.FileSystemVShellDB._1979174488._1113136346;
                UI.FileSystemVShellDB._1979174488._1113136346._1427964200 = null;
                do
                {
                    UI.FileSystemVShellDB._1979174488._1113136346._852933004(WindowSize, out ok);
                    if (!ok)
                        return;
                    foreach (UI.FileSystemVShellDB.__360944247 item0 in UI.FileSystemVShellDB._1979174488._1113136346._1427964200)
                    {
                        var cate = UI.FileSystemVShellDB._1979174488.__467166085.__1198315509(null, set, item0);
                        cate._2132967262.Clear();
                        foreach (UI.FileSystemVShellDB.__609364910 item1 in item0.Items)
                        {
                            // A fresh entry is built up front for each __609364910 item, whatever
                            // the match turns out to be.
                            var entry1 = cate.__877720160(null, cate, item1);
                            var entry0 = entries.Where(d => (d.__1583061360 as UI.FileSystemVShellDB.__609364910)._960416491._1045495785(item1._960416491)).SingleOrDefault();
                            if (entry0 == null)
                            {
                                remlist.Add(entry1);
                                set._2132967262.Add(entry1);
                                cate._2132967262.Add(entry1);
                            }
                            else
                            {
                                if (((Data.FileSystemVShellDB._1152321196)(entry0.__1583061360 as UI.FileSystemVShellDB.__609364910)._960416491)._52993035)
                                {
                                    set._2132967262.Add(entry1);
                                    cate._2132967262.Add(entry1);
                                }
                                else
                                {
                                    // The old entry survives, after the fresh one's __902726745
                                    // has run with it.
                                    entry1.__902726745(entry0);
                                    set._2132967262.Add(entry0);
                                    cate._2132967262.Add(entry0);
                                }
                                entries.Remove(entry0);
                            }
                        }
                        set._693026815.Add(cate);
                    }
                }
                while (UI.FileSystemVShellDB._1979174488._1113136346._1775006557);
                // Unmatched old entries for kind 5 go to __977341206 before the new ones are
                // handled.
                foreach (UI.FileSystemVShellDB.__874940474 entry in entries)
                {
                    set.__977341206(entry);
                }
                foreach (UI.FileSystemVShellDB.__874940474 entry in remlist)
                {
                    set._251033870(entry);
                }
                break;
                // Kind 6 matches against __621734210, with items _269346493 and groups
                // _1396853760.
                case (UI.FileSystemVShellDB.__1916223759)6:
                UI.FileSystemVShellDB._1979174488.__621734210._1372249341 = UI.FileSystemVShellDB._1979174488.__621734210.__1082002618.Where(d => d.__181858359 == SortIndex).SingleOrDefault();
                if (UI.FileSystemVShellDB._1979174488.__621734210._1372249341 == null)
                    UI.FileSystemVShellDB._1979174488.__621734210._1372249341 = UI.FileSystemVShellDB._1979174488.__621734210.__1082002618.First();
                UI.FileSystemVShellDB._1979174488.__621734210._1231480151();
                if (!String.IsNullOrEmpty(InitFilterExpr))
                {
                    temp = new UI.FileSystemVShellDB._134491897();
                    parsed = UI.FileSystemVShellDB._1648551608.__149705280(temp, InitFilterExpr, out fail);
                    if (!fail)
                        UI.FileSystemVShellDB._1979174488.__621734210._1193233443(parsed);
                    else
                        UI.FileSystemVShellDB._1979174488.__621734210._1193233443();
                }
                else
                    UI.FileSystemVShellDB._1979174488.__621734210._1193233443();
                // The old entries are copied for matching before the set is emptied.
                entries = new List<UI.FileSystemVShellDB.__874940474>(set._2132967262);
                remlist = new List<UI.FileSystemVShellDB.__874940474>();
                set._693026815.Clear();
                set._2132967262.Clear();
                set.__1583061360 = UI.FileSystemVShellDB._1979174488.__621734210;
                UI.FileSystemVShellDB._1979174488.__621734210._1427964200 = null;
                do
                {
                    UI.FileSystemVShellDB._1979174488.__621734210._852933004(WindowSize, out ok);
                    if (!ok)
                        return;
                    foreach (UI.FileSystemVShellDB._1396853760 item0 in UI.FileSystemVShellDB._1979174488.__621734210._1427964200)
                    {
                        var cate = UI.FileSystemVShellDB._1979174488.__467166085.__1198315509(null, set, item0);
                        cate._2132967262.Clear();
                        foreach (UI.FileSystemVShellDB._269346493 item1 in item0.Items)
                        {
                            var entry1 = cate.__877720160(null, cate, item1);
                            var entry0 = entries.Where(d => (d.__1583061360 as UI.FileSystemVShellDB._269346493)._960416491._1045495785(item1._960416491)).SingleOrDefault();
                            if (entry0 == null)
                            {
                                // Only entries that found no old counterpart land in remlist.
                                remlist.Add(entry1);
                                set._2132967262.Add(entry1);
                                cate._2132967262.Add(entry1);
                            }
                            else
                            {
                                // When the flag is true, the fresh entry replaces the old one,
                                // which is then dropped without being passed to either method at
                                // the end.
                                if (((Data.FileSystemVShellDB._1152321196)(entry0.__1583061360 as UI.FileSystemVShellDB._269346493)._960416491)._52993035)
                                {
                                    set._2132967262.Add(entry1);
                                    cate._2132967262.Add(entry1);
                                }
                                else
                                {
                                    entry1.__902726745(entry0);
                                    set._2132967262.Add(entry0);
                                    cate._2132967262.Add(entry0);
                                }
                                entries.Remove(entry0);
                            }
                        }
                        set._693026815.Add(cate);
                    }
                }
                while (UI.FileSystemVShellDB._1979174488.__621734210._1775006557);
                foreach (UI.FileSystemVShellDB.__874940474 entry in entries)
                {
                    set.__977341206(entry);
                }
                foreach (UI.FileSystemVShellDB.__874940474 entry in remlist)
                {
                    set._251033870(entry);
                }
                break;
                // Kind 7 matches against _825940725, with items _1812254322 and groups
                // _1596328890.
                case (UI.FileSystemVShellDB.__1916223759)7:
                UI.FileSystemVShellDB._1979174488._825940725._1372249341 = UI.FileSystemVShellDB._1979174488._825940725.__1082002618.Where(d => d.__181858359 == SortIndex).SingleOrDefault();
                if (UI.FileSystemVShellDB._1979174488._825940725._1372249341 == null)
                    UI.FileSystemVShellDB._1979174488._825940725._1372249341 = UI.FileSystemVShellDB._1979174488._825940725.__1082002618.First();
                UI.FileSystemVShellDB._1979174488._825940725._1231480151();
                if (!String.IsNullOrEmpty(InitFilterExpr))
                {
                    temp = new UI.FileSystemVShellDB.__1743433754();
                    parsed = UI.FileSystemVShellDB._1648551608.__149705280(temp, InitFilterExpr, out fail);
                    if (!fail)
                        UI.FileSystemVShellDB._1979174488._825940725._1193233443(parsed);
                    else
                        UI.FileSystemVShellDB._1979174488._825940725._1193233443();
                }
                else
                    UI.FileSystemVShellDB._1979174488._825940725._1193233443();
                // The copy of the old entries is taken while the set still holds them.
                entries = new List<UI.FileSystemVShellDB.__874940474>(set._2132967262);
                remlist = new List<UI.FileSystemVShellDB.__874940474>();
                set._693026815.Clear();
                set._2132967262.Clear();
                set.__1583061360 = UI.FileSystemVShellDB._1979174488._825940725;
                UI.FileSystemVShellDB._1979174488._825940725._1427964200 = null;
                do
                {
                    UI.FileSystemVShellDB._1979174488._825940725._852933004(WindowSize, out ok);
                    if (!ok)
                        return;
                    foreach (UI.FileSystemVShellDB._1596328890 item0 in UI.FileSystemVShellDB._1979174488._825940725._1427964200)
                    {
                        var cate = UI.FileSystemVShellDB._1979174488.__467166085.__1198315509(null, set, item0);
                        cate._2132967262.Clear();
                        foreach (UI.FileSystemVShellDB._1812254322 item1 in item0.Items)
                        {
                            var entry1 = cate.__877720160(null, cate, item1);
                            var entry0 = entries.Where(d => (d.__1583061360 as UI.FileSystemVShellDB._1812254322)._960416491._1045495785(item1._960416491)).SingleOrDefault();
                            if (entry0 == null)
                            {
                                remlist.Add(entry1);
                                set._2132967262.Add(entry1);
                                cate._2132967262.Add(entry1);
                            }
                            else
                            {
                                if (((Data.FileSystemVShellDB._1152321196)(entry0.__1583061360 as UI.FileSystemVShellDB._1812254322)._960416491)._52993035)
                                {
                                    set._2132967262.Add(entry1);
                                    cate._2132967262.Add(entry1);
                                }
                                else
                                {
                                    // The old entry is kept here, after the fresh one's
                                    // __902726745 has been called with it.
                                    entry1.__902726745(entry0);
                                    set._2132967262.Add(entry0);
                                    cate._2132967262.Add(entry0);
                                }
                                entries.Remove(entry0);
                            }
                        }
                        set._693026815.Add(cate);
                    }
                }
                while (UI.FileSystemVShellDB._1979174488._825940725._1775006557);
                // Leftover old entries for kind 7 go to __977341206 first.
                foreach (UI.FileSystemVShellDB.__874940474 entry in entries)
                {
                    set.__977341206(entry);
                }
                // Fresh, unmatched entries are passed to _251033870 after the leftover old ones.
                foreach (UI.FileSystemVShellDB.__874940474 entry in remlist)
                {
                    set._251033870(entry);
                }
                break;
            }
        }

        /// <summary>
        /// Sets to false the three flags on _1979174488.__530789121 that belong to Kind. Each of
        /// the seven kinds owns its own set of three, so clearing one kind never touches another's.
        /// Other Kind values change nothing. UpdateSet calls this before rebuilding a set, and
        /// because it is public it can also be called on its own.
        /// </summary>
        public static void ReloadSet(UI.FileSystemVShellDB.__1916223759 Kind)
        {
            switch (Kind)
            {
                // These are the flags for Kind 1, the kind whose sets use _1511113532.
                case (UI.FileSystemVShellDB.__1916223759)1:
                UI.FileSystemVShellDB._1979174488.__530789121._610322505 = false;
                UI.FileSystemVShellDB._1979174488.__530789121.__2032756236 = false;
                UI.FileSystemVShellDB._1979174488.__530789121._1152378893 = false;
                break;
                // These are the flags for Kind 2, whose sets use __1415833217.
                case (UI.FileSystemVShellDB.__1916223759)2:
                UI.FileSystemVShellDB._1979174488.__530789121.__644025086 = false;
                UI.FileSystemVShellDB._1979174488.__530789121.__1175167912 = false;
                UI.FileSystemVShellDB._1979174488.__530789121.__1433974443 = false;
                break;
                // These are the flags for Kind 3, whose sets use _1896272572.
                case (UI.FileSystemVShellDB.__1916223759)3:
                UI.FileSystemVShellDB._1979174488.__530789121.__1435357337 = false;
                UI.FileSystemVShellDB._1979174488.__530789121._1967376845 = false;
                UI.FileSystemVShellDB._1979174488.__530789121.__1376695479 = false;
                break;
                // These are the flags for Kind 4, whose sets use _608999875.
                case (UI.FileSystemVShellDB.__1916223759)4:
                UI.FileSystemVShellDB._1979174488.__530789121.__2050858761 = false;
                UI.FileSystemVShellDB._1979174488.__530789121._353538135 = false;
                UI.FileSystemVShellDB._1979174488.__530789121.__823072437 = false;
                break;
                // These are the flags for Kind 5, whose sets use _1113136346.
                case (UI.FileSystemVShellDB.__1916223759)5:
                UI.FileSystemVShellDB._1979174488.__530789121._2088794010 = false;
                UI.FileSystemVShellDB._1979174488.__530789121.__24756113 = false;
                UI.FileSystemVShellDB._1979174488.__530789121._1272435585 = false;
                break;
                // These are the flags for Kind 6, whose sets use __621734210.
                case (UI.FileSystemVShellDB.__1916223759)6:
                UI.FileSystemVShellDB._1979174488.__530789121.__801847306 = false;
                UI.FileSystemVShellDB._1979174488.__530789121._281097957 = false;
                UI.FileSystemVShellDB._1979174488.__530789121._1408612175 = false;
                break;
                // These are the flags for Kind 7, whose sets use _825940725.
                case (UI.FileSystemVShellDB.__1916223759)7:
                UI.FileSystemVShellDB._1979174488.__530789121._901432229 = false;
                UI.FileSystemVShellDB._1979174488.__530789121.__559786868 = false;
                UI.FileSystemVShellDB._1979174488.__530789121._330605297 = false;
                break;
            }
        }

        /// <summary>
        /// Stores Provider in the static field _1778670975._1229608913 and replaces any earlier
        /// value for every later user of that field. _1778670975 is also the filter root type
        /// GetFilterRoot returns for kinds 38, 76 and 78.
        /// </summary>
        public static void SetTextIndexingProvider(UI.FileSystemVShellDB.__1410256358._1111892649 Provider)
        {
            UI.FileSystemVShellDB._1778670975._1229608913 = Provider;
        }

        /// <summary>
        /// Maps an entity kind to its lowercase name. Values 1 to 61 and the extra values 76, 77,
        /// 78, 84 and 85 each have a name. Any other value, including the gaps 62 to 75 and 79 to
        /// 83, returns "???" instead of throwing.
        /// </summary>
        public static string GetEntityKindStr(UI.FileSystemVShellDB.__259562463 Kind)
        {
            switch (Kind)
            {
                // LoadSet stamps kinds 7, 8, 11, 41, 53, 56 and 60 on the sets it creates, so
                // those seven names are the ones a loaded set reports.
                case (UI.FileSystemVShellDB.__259562463)1:
                return "accessaccount";
                case (UI.FileSystemVShellDB.__259562463)2:
                return "accessaccountdomain";
                case (UI.FileSystemVShellDB.__259562463)3:
                return "accessidentity";
                case (UI.FileSystemVShellDB.__259562463)4:
                return "accessrole";
                case (UI.FileSystemVShellDB.__259562463)5:
                return "accesssecurity";
                case (UI.FileSystemVShellDB.__259562463)6:
                return "accesssecuritydomain";
                case (UI.FileSystemVShellDB.__259562463)7:
                return "accountsystem";
                case (UI.FileSystemVShellDB.__259562463)8:
                return "applcontext";
                case (UI.FileSystemVShellDB.__259562463)9:
                return "applentry";
                case (UI.FileSystemVShellDB.__259562463)10:
                return "dataprocapplication";
                case (UI.FileSystemVShellDB.__259562463)11:
                return "entrycategory";
                case (UI.FileSystemVShellDB.__259562463)12:
                return "fileapplication";
                case (UI.FileSystemVShellDB.__259562463)13:
                return "fileaudiostream";
                case (UI.FileSystemVShellDB.__259562463)14:
                return "filebackup";
                case (UI.FileSystemVShellDB.__259562463)15:
                return "filebackupdomain";
                case (UI.FileSystemVShellDB.__259562463)16:
                return "filebackupstore";
                case (UI.FileSystemVShellDB.__259562463)17:
                return "filebrowseable";
                case (UI.FileSystemVShellDB.__259562463)18:
                return "filecustomappdata";
                case (UI.FileSystemVShellDB.__259562463)19:
                return "filecustomaudiohandler";
                case (UI.FileSystemVShellDB.__259562463)20:
                return "filecustomaudiostream";
                case (UI.FileSystemVShellDB.__259562463)21:
                return "filecustomdatahandler";
                case (UI.FileSystemVShellDB.__259562463)22:
                return "filecustomimagehandler";
                case (UI.FileSystemVShellDB.__259562463)23:
                return "filecustomvideohandler";
                case (UI.FileSystemVShellDB.__259562463)24:
                return "filecustomvideostream";
                case (UI.FileSystemVShellDB.__259562463)25:
                return "filecustomweburlhandler";
                case (UI.FileSystemVShellDB.__259562463)26:
                return "filedatafeedagent";
                case (UI.FileSystemVShellDB.__259562463)27:
                return "fileemail";
                case (UI.FileSystemVShellDB.__259562463)28:
                return "fileexecutable";
                case (UI.FileSystemVShellDB.__259562463)29:
                return "fileexecutablehandler";
                case (UI.FileSystemVShellDB.__259562463)30:
                return "fileimage";
                case (UI.FileSystemVShellDB.__259562463)31:
                return "fileimageexif";
                case (UI.FileSystemVShellDB.__259562463)32:
                return "filelibrary";
                case (UI.FileSystemVShellDB.__259562463)33:
                return "filelibraryhandler";
                case (UI.FileSystemVShellDB.__259562463)34:
                return "filelink";
                case (UI.FileSystemVShellDB.__259562463)35:
                return "filemediastream";
                case (UI.FileSystemVShellDB.__259562463)36:
                return "filemessage";
                case (UI.FileSystemVShellDB.__259562463)37:
                return "filemicrosoftoffice";
                case (UI.FileSystemVShellDB.__259562463)38:
                return "filenode";
                case (UI.FileSystemVShellDB.__259562463)39:
                return "filenodedatastream";
                case (UI.FileSystemVShellDB.__259562463)40:
                return "filenote";
                case (UI.FileSystemVShellDB.__259562463)41:
                return "filesystype";
                case (UI.FileSystemVShellDB.__259562463)42:
                return "filevectorgraphic";
                case (UI.FileSystemVShellDB.__259562463)43:
                return "filevideostream";
                case (UI.FileSystemVShellDB.__259562463)44:
                return "fileweburl";
                case (UI.FileSystemVShellDB.__259562463)45:
                return "fileweburlie";
                case (UI.FileSystemVShellDB.__259562463)46:
                return "folder";
                // 76 is placed between 46 and 47 in the switch and its name starts with "folder".
                // The placement has no effect; only the value decides the branch.
                case (UI.FileSystemVShellDB.__259562463)76:
                return "folder_ext_filenode";
                case (UI.FileSystemVShellDB.__259562463)47:
                return "folderentry";
                // 77 and 78 are likewise placed next to 47, whose name theirs start with.
                case (UI.FileSystemVShellDB.__259562463)77:
                return "folderentry_ext_accesssecurity";
                case (UI.FileSystemVShellDB.__259562463)78:
                return "folderentry_ext_folder_filenode";
                case (UI.FileSystemVShellDB.__259562463)48:
                return "folderentryaccess";
                case (UI.FileSystemVShellDB.__259562463)49:
                return "folderentryaccount";
                case (UI.FileSystemVShellDB.__259562463)50:
                return "folderentrynote";
                case (UI.FileSystemVShellDB.__259562463)51:
                return "folderlink";
                case (UI.FileSystemVShellDB.__259562463)52:
                return "foldernote";
                case (UI.FileSystemVShellDB.__259562463)53:
                return "folderroot";
                case (UI.FileSystemVShellDB.__259562463)54:
                return "globalidentity";
                case (UI.FileSystemVShellDB.__259562463)55:
                return "identitymap";
                case (UI.FileSystemVShellDB.__259562463)56:
                return "remotesite";
                case (UI.FileSystemVShellDB.__259562463)57:
                return "securitydomain";
                // 84 and 85 sit next to 57, whose name theirs start with.
                case (UI.FileSystemVShellDB.__259562463)84:
                return "securitydomain_ext_accessaccountdomain";
                case (UI.FileSystemVShellDB.__259562463)85:
                return "securitydomain_ext_accesssecuritydomain";
                case (UI.FileSystemVShellDB.__259562463)58:
                return "securitystorage";
                case (UI.FileSystemVShellDB.__259562463)59:
                return "securitystoragelog";
                case (UI.FileSystemVShellDB.__259562463)60:
                return "securitysystem";
                case (UI.FileSystemVShellDB.__259562463)61:
                return "weburlgraph";
            }
            // Reached for any value the switch does not list; callers get a string back, never an
            // exception.
            return "???";
        }

        /// <summary>
        /// Returns a new, empty filter root object for an entity kind, or null for any kind the
        /// switch does not list, so callers must check the result. Each call makes a fresh
        /// instance. These root types match the ones LoadSet and UpdateSet pass to the parser; for
        /// example, kind 7 gives __1996979252, the root used for Kind 1 sets.
        /// </summary>
        public static UI.FileSystemVShellDB.__1613773853 GetFilterRoot(UI.FileSystemVShellDB.__259562463 Kind)
        {
            // Stays null for unlisted kinds, and that null is what the method returns.
            UI.FileSystemVShellDB.__1613773853 filter = null;
            switch (Kind)
            {
                case (UI.FileSystemVShellDB.__259562463)1:
                filter = new UI.FileSystemVShellDB._45281535();
                break;
                case (UI.FileSystemVShellDB.__259562463)2:
                filter = new UI.FileSystemVShellDB.__1122614027();
                break;
                case (UI.FileSystemVShellDB.__259562463)3:
                filter = new UI.FileSystemVShellDB._1660880313();
                break;
                case (UI.FileSystemVShellDB.__259562463)4:
                filter = new UI.FileSystemVShellDB.__1740075790();
                break;
                case (UI.FileSystemVShellDB.__259562463)5:
                filter = new UI.FileSystemVShellDB.__1238633286();
                break;
                case (UI.FileSystemVShellDB.__259562463)6:
                filter = new UI.FileSystemVShellDB.__1547677682();
                break;
                // __1996979252 is also the type LoadSet and UpdateSet create for Kind 1 filters.
                case (UI.FileSystemVShellDB.__259562463)7:
                filter = new UI.FileSystemVShellDB.__1996979252();
                break;
                case (UI.FileSystemVShellDB.__259562463)8:
                filter = new UI.FileSystemVShellDB.__1040749914();
                break;
                case (UI.FileSystemVShellDB.__259562463)9:
                filter = new UI.FileSystemVShellDB._439462331();
                break;
                case (UI.FileSystemVShellDB.__259562463)10:
                filter = new UI.FileSystemVShellDB._877539259();
                break;
                case (UI.FileSystemVShellDB.__259562463)11:
                filter = new UI.FileSystemVShellDB.__968214477();
                break;
                case (UI.FileSystemVShellDB.__259562463)12:
                filter = new UI.FileSystemVShellDB._727037088();
                break;
                case (UI.FileSystemVShellDB.__259562463)13:
                filter = new UI.FileSystemVShellDB._679814049();
                break;
                case (UI.FileSystemVShellDB.__259562463)14:
                filter = new UI.FileSystemVShellDB._350456344();
                break;
                case (UI.FileSystemVShellDB.__259562463)15:
                filter = new UI.FileSystemVShellDB._1234006327();
                break;
                case (UI.FileSystemVShellDB.__259562463)16:
                filter = new UI.FileSystemVShellDB._1887515320();
                break;
                case (UI.FileSystemVShellDB.__259562463)17:
                filter = new UI.FileSystemVShellDB._1153227655();
                break;
                case (UI.FileSystemVShellDB.__259562463)18:
                filter = new UI.FileSystemVShellDB.__675530262();
                break;
                case (UI.FileSystemVShellDB.__259562463)19:
                filter = new UI.FileSystemVShellDB._1357860652();
                break;
                case (UI.FileSystemVShellDB.__259562463)20:
                filter = new UI.FileSystemVShellDB._924853542();
                break;
                case (UI.FileSystemVShellDB.__259562463)21:
                filter = new UI.FileSystemVShellDB.__268360538();
                break;
                case (UI.FileSystemVShellDB.__259562463)22:
                filter = new UI.FileSystemVShellDB._926919184();
                break;
                case (UI.FileSystemVShellDB.__259562463)23:
                filter = new UI.FileSystemVShellDB._1249230112();
                break;
                case (UI.FileSystemVShellDB.__259562463)24:
                filter = new UI.FileSystemVShellDB._63836055();
                break;
                case (UI.FileSystemVShellDB.__259562463)25:
                filter = new UI.FileSystemVShellDB._1642975183();
                break;
                case (UI.FileSystemVShellDB.__259562463)26:
                filter = new UI.FileSystemVShellDB.__858759479();
                break;
                case (UI.FileSystemVShellDB.__259562463)27:
                filter = new UI.FileSystemVShellDB.__719151643();
                break;
                case (UI.FileSystemVShellDB.__259562463)28:
                filter = new UI.FileSystemVShellDB._1453755215();
                break;
                case (UI.FileSystemVShellDB.__259562463)29:
                filter = new UI.FileSystemVShellDB.__1944856872();
                break;
                case (UI.FileSystemVShellDB.__259562463)30:
                filter = new UI.FileSystemVShellDB._1567595238();
                break;
                case (UI.FileSystemVShellDB.__259562463)31:
                filter = new UI.FileSystemVShellDB._1259147586();
                break;
                case (UI.FileSystemVShellDB.__259562463)32:
                filter = new UI.FileSystemVShellDB.__137555791();
                break;
                case (UI.FileSystemVShellDB.__259562463)33:
                filter = new UI.FileSystemVShellDB._1500509515();
                break;
                case (UI.FileSystemVShellDB.__259562463)34:
                filter = new UI.FileSystemVShellDB.__1237148814();
                break;
                case (UI.FileSystemVShellDB.__259562463)35:
                filter = new UI.FileSystemVShellDB.__900528125();
                break;
                case (UI.FileSystemVShellDB.__259562463)36:
                filter = new UI.FileSystemVShellDB._1609889099();
                break;
                case (UI.FileSystemVShellDB.__259562463)37:
                filter = new UI.FileSystemVShellDB._1011400315();
                break;
                // Kind 38 gives _1778670975, the same type as kinds 76 and 78; it is also the
                // class holding the text-indexing provider field.
                case (UI.FileSystemVShellDB.__259562463)38:
                filter = new UI.FileSystemVShellDB._1778670975();
                break;
                case (UI.FileSystemVShellDB.__259562463)39:
                filter = new UI.FileSystemVShellDB._986328739();
                break;
                case (UI.FileSystemVShellDB.__259562463)40:
                filter = new UI.FileSystemVShellDB._396015938();
                break;
                case (UI.FileSystemVShellDB.__259562463)41:
                filter = new UI.FileSystemVShellDB._1456829666();
                break;
                case (UI.FileSystemVShellDB.__259562463)42:
                filter = new UI.FileSystemVShellDB._1954612334();
                break;
                case (UI.FileSystemVShellDB.__259562463)43:
                filter = new UI.FileSystemVShellDB.__703360711();
                break;
                case (UI.FileSystemVShellDB.__259562463)44:
                filter = new UI.FileSystemVShellDB._1913659182();
                break;
                case (UI.FileSystemVShellDB.__259562463)45:
                filter = new UI.FileSystemVShellDB.__1084651131();
                break;
                case (UI.FileSystemVShellDB.__259562463)46:
                filter = new UI.FileSystemVShellDB.__1645261588();
                break;
                // 76 reuses kind 38's root type.
                case (UI.FileSystemVShellDB.__259562463)76:
                filter = new UI.FileSystemVShellDB._1778670975();
                break;
                case (UI.FileSystemVShellDB.__259562463)47:
                filter = new UI.FileSystemVShellDB.__617382164();
                break;
                // 77 reuses kind 5's root type, __1238633286.
                case (UI.FileSystemVShellDB.__259562463)77:
                filter = new UI.FileSystemVShellDB.__1238633286();
                break;
                // 78 also reuses kind 38's root type.
                case (UI.FileSystemVShellDB.__259562463)78:
                filter = new UI.FileSystemVShellDB._1778670975();
                break;
                case (UI.FileSystemVShellDB.__259562463)48:
                filter = new UI.FileSystemVShellDB.__300970932();
                break;
                case (UI.FileSystemVShellDB.__259562463)49:
                filter = new UI.FileSystemVShellDB.__959973112();
                break;
                case (UI.FileSystemVShellDB.__259562463)50:
                filter = new UI.FileSystemVShellDB.__977221536();
                break;
                case (UI.FileSystemVShellDB.__259562463)51:
                filter = new UI.FileSystemVShellDB._263399443();
                break;
                case (UI.FileSystemVShellDB.__259562463)52:
                filter = new UI.FileSystemVShellDB._177598093();
                break;
                case (UI.FileSystemVShellDB.__259562463)53:
                filter = new UI.FileSystemVShellDB.__1410077832();
                break;
                case (UI.FileSystemVShellDB.__259562463)54:
                filter = new UI.FileSystemVShellDB._32661604();
                break;
                case (UI.FileSystemVShellDB.__259562463)55:
                filter = new UI.FileSystemVShellDB.__1922072800();
                break;
                case (UI.FileSystemVShellDB.__259562463)56:
                filter = new UI.FileSystemVShellDB._134491897();
                break;
                case (UI.FileSystemVShellDB.__259562463)57:
                filter = new UI.FileSystemVShellDB.__951694683();
                break;
                // 84 shares kind 2's root type, and 85 below shares kind 6's.
                case (UI.FileSystemVShellDB.__259562463)84:
                filter = new UI.FileSystemVShellDB.__1122614027();
                break;
                case (UI.FileSystemVShellDB.__259562463)85:
                filter = new UI.FileSystemVShellDB.__1547677682();
                break;
                case (UI.FileSystemVShellDB.__259562463)58:
                filter = new UI.FileSystemVShellDB._2025095391();
                break;
                case (UI.FileSystemVShellDB.__259562463)59:
                filter = new UI.FileSystemVShellDB._193265341();
                break;
                case (UI.FileSystemVShellDB.__259562463)60:
                filter = new UI.FileSystemVShellDB.__1743433754();
                break;
                case (UI.FileSystemVShellDB.__259562463)61:
                filter = new UI.FileSystemVShellDB._1983727516();
                break;
            }
            // The caller receives a new instance each time, so changing it does not affect later
            // calls.
            return filter;
        }

        /// <summary>
        /// Returns the more general kinds above Kind, nearest first. Each non-empty list is its
        /// first element followed by that element's own list: 45 gives 44, 17, 38, and 44 gives 17,
        /// 38. Every non-empty list ends in 38. Kind 38 itself and every kind not listed give an
        /// empty array.
        /// </summary>
        public static UI.FileSystemVShellDB.__259562463[] GetHierarchyKinds(UI.FileSystemVShellDB.__259562463 Kind)
        {
            // The result is built in a list and copied to an array at the end.
            var result = new List<UI.FileSystemVShellDB.__259562463>();
            switch (Kind)
            {
                // 12 has only 38 above it, and 28 and 32 put 12 before 38.
                case (UI.FileSystemVShellDB.__259562463)12:
                result.Add((UI.FileSystemVShellDB.__259562463)38);
                break;
                // 13's chain 35, 38 is in turn the tail of 20's list.
                case (UI.FileSystemVShellDB.__259562463)13:
                result.Add((UI.FileSystemVShellDB.__259562463)35);
                result.Add((UI.FileSystemVShellDB.__259562463)38);
                break;
                case (UI.FileSystemVShellDB.__259562463)17:
                result.Add((UI.FileSystemVShellDB.__259562463)38);
                break;
                case (UI.FileSystemVShellDB.__259562463)18:
                result.AddRange(new UI.FileSystemVShellDB.__259562463[] { (UI.FileSystemVShellDB.__259562463)17, (UI.FileSystemVShellDB.__259562463)38 });
                break;
                // 20 gives 13, 35, 38, where 13's own chain 35, 38 follows 13.
                case (UI.FileSystemVShellDB.__259562463)20:
                result.AddRange(new UI.FileSystemVShellDB.__259562463[] { (UI.FileSystemVShellDB.__259562463)13, (UI.FileSystemVShellDB.__259562463)35, (UI.FileSystemVShellDB.__259562463)38 });
                break;
                // 24 gives 43, then 43's chain 35, 38.
                case (UI.FileSystemVShellDB.__259562463)24:
                result.AddRange(new UI.FileSystemVShellDB.__259562463[] { (UI.FileSystemVShellDB.__259562463)43, (UI.FileSystemVShellDB.__259562463)35, (UI.FileSystemVShellDB.__259562463)38 });
                break;
                case (UI.FileSystemVShellDB.__259562463)27:
                result.AddRange(new UI.FileSystemVShellDB.__259562463[] { (UI.FileSystemVShellDB.__259562463)36, (UI.FileSystemVShellDB.__259562463)38 });
                break;
                case (UI.FileSystemVShellDB.__259562463)28:
                result.AddRange(new UI.FileSystemVShellDB.__259562463[] { (UI.FileSystemVShellDB.__259562463)12, (UI.FileSystemVShellDB.__259562463)38 });
                break;
                case (UI.FileSystemVShellDB.__259562463)30:
                result.Add((UI.FileSystemVShellDB.__259562463)38);
                break;
                case (UI.FileSystemVShellDB.__259562463)31:
                result.AddRange(new UI.FileSystemVShellDB.__259562463[] { (UI.FileSystemVShellDB.__259562463)30, (UI.FileSystemVShellDB.__259562463)38 });
                break;
                case (UI.FileSystemVShellDB.__259562463)32:
                result.AddRange(new UI.FileSystemVShellDB.__259562463[] { (UI.FileSystemVShellDB.__259562463)12, (UI.FileSystemVShellDB.__259562463)38 });
                break;
                case (UI.FileSystemVShellDB.__259562463)35:
                result.Add((UI.FileSystemVShellDB.__259562463)38);
                break;
                case (UI.FileSystemVShellDB.__259562463)36:
                result.Add((UI.FileSystemVShellDB.__259562463)38);
                break;
                case (UI.FileSystemVShellDB.__259562463)37:
                result.AddRange(new UI.FileSystemVShellDB.__259562463[] { (UI.FileSystemVShellDB.__259562463)17, (UI.FileSystemVShellDB.__259562463)38 });
                break;
                case (UI.FileSystemVShellDB.__259562463)42:
                result.AddRange(new UI.FileSystemVShellDB.__259562463[] { (UI.FileSystemVShellDB.__259562463)30, (UI.FileSystemVShellDB.__259562463)38 });
                break;
                case (UI.FileSystemVShellDB.__259562463)43:
                result.AddRange(new UI.FileSystemVShellDB.__259562463[] { (UI.FileSystemVShellDB.__259562463)35, (UI.FileSystemVShellDB.__259562463)38 });
                break;
                case (UI.FileSystemVShellDB.__259562463)44:
                result.AddRange(new UI.FileSystemVShellDB.__259562463[] { (UI.FileSystemVShellDB.__259562463)17, (UI.FileSystemVShellDB.__259562463)38 });
                break;
                // 45 gives the longest chain, three kinds, via 44 and then 17.
                case (UI.FileSystemVShellDB.__259562463)45:
                result.AddRange(new UI.FileSystemVShellDB.__259562463[] { (UI.FileSystemVShellDB.__259562463)44, (UI.FileSystemVShellDB.__259562463)17, (UI.FileSystemVShellDB.__259562463)38 });
                break;
            }
            // Returns a new array on every call, so callers may change it freely.
            return result.ToArray();
        }

        /// <summary>
        /// Lists the kinds below Kind. For each listed kind K, the result holds exactly the kinds
        /// whose GetHierarchyKinds array contains K, so 38 lists all eighteen kinds that have a
        /// hierarchy. Leaf kinds such as 18, 20 or 45, and all unlisted kinds, return an empty
        /// array. The two tables are kept in step by hand, so adding or moving a kind needs an edit
        /// in both.
        /// </summary>
        public static UI.FileSystemVShellDB.__259562463[] GetSpecializations(UI.FileSystemVShellDB.__259562463 Kind)
        {
            var result = new List<UI.FileSystemVShellDB.__259562463>();
            switch (Kind)
            {
                // 28 and 32 are the two kinds whose hierarchy includes 12.
                case (UI.FileSystemVShellDB.__259562463)12:
                //  FileApplication
                result.AddRange(new UI.FileSystemVShellDB.__259562463[] { (UI.FileSystemVShellDB.__259562463)28, (UI.FileSystemVShellDB.__259562463)32 });
                break;
                case (UI.FileSystemVShellDB.__259562463)13:
                //  FileAudioStream
                result.AddRange(new UI.FileSystemVShellDB.__259562463[] { (UI.FileSystemVShellDB.__259562463)20 });
                break;
                // 44 is a direct child of 17, and 45 comes in through 44; both appear in this
                // list.
                case (UI.FileSystemVShellDB.__259562463)17:
                //  FileBrowseable
                result.AddRange(new UI.FileSystemVShellDB.__259562463[] { (UI.FileSystemVShellDB.__259562463)18, (UI.FileSystemVShellDB.__259562463)37, (UI.FileSystemVShellDB.__259562463)44, (UI.FileSystemVShellDB.__259562463)45 });
                break;
                case (UI.FileSystemVShellDB.__259562463)30:
                //  FileImage
                result.AddRange(new UI.FileSystemVShellDB.__259562463[] { (UI.FileSystemVShellDB.__259562463)31, (UI.FileSystemVShellDB.__259562463)42 });
                break;
                // 35 lists direct and indirect kinds alike: 13 and 43 directly, and 20 and 24
                // through them.
                case (UI.FileSystemVShellDB.__259562463)35:
                //  FileMediaStream
                result.AddRange(new UI.FileSystemVShellDB.__259562463[] { (UI.FileSystemVShellDB.__259562463)13, (UI.FileSystemVShellDB.__259562463)20, (UI.FileSystemVShellDB.__259562463)43, (UI.FileSystemVShellDB.__259562463)24 });
                break;
                case (UI.FileSystemVShellDB.__259562463)36:
                //  FileMessage
                result.AddRange(new UI.FileSystemVShellDB.__259562463[] { (UI.FileSystemVShellDB.__259562463)27 });
                break;
                // There are eighteen entries, one for each kind whose hierarchy ends in 38.
                case (UI.FileSystemVShellDB.__259562463)38:
                //  FileNode
                result.AddRange(new UI.FileSystemVShellDB.__259562463[] { (UI.FileSystemVShellDB.__259562463)12, (UI.FileSystemVShellDB.__259562463)28, (UI.FileSystemVShellDB.__259562463)32, (UI.FileSystemVShellDB.__259562463)17, (UI.FileSystemVShellDB.__259562463)18, (UI.FileSystemVShellDB.__259562463)37, (UI.FileSystemVShellDB.__259562463)44, (UI.FileSystemVShellDB.__259562463)45, (UI.FileSystemVShellDB.__259562463)30, (UI.FileSystemVShellDB.__259562463)31, (UI.FileSystemVShellDB.__259562463)42, (UI.FileSystemVShellDB.__259562463)35, (UI.FileSystemVShellDB.__259562463)13, (UI.FileSystemVShellDB.__259562463)20, (UI.FileSystemVShellDB.__259562463)43, (UI.FileSystemVShellDB.__259562463)24, (UI.FileSystemVShellDB.__259562463)36, (UI.FileSystemVShellDB.__259562463)27 });
                break;
                case (UI.FileSystemVShellDB.__259562463)43:
                //  FileVideoStream
                result.AddRange(new UI.FileSystemVShellDB.__259562463[] { (UI.FileSystemVShellDB.__259562463)24 });
                break;
                case (UI.FileSystemVShellDB.__259562463)44:
                //  FileWebURL
                result.AddRange(new UI.FileSystemVShellDB.__259562463[] { (UI.FileSystemVShellDB.__259562463)45 });
                break;
            }
            // Kinds not listed give an empty array, never null.
            return result.ToArray();
        }
    }
}
