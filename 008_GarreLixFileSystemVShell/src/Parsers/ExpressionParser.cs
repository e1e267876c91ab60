using System;
using System.Collections.Generic;
using System.Linq;
using GarreLix.FileSystem.UI.FileSystemVShellDB;
using GarreLix.FileSystem.VShell.Plugins;

namespace GarreLix.FileSystem.VShell.Parsers
{
    /// <summary>The value a context expression gives one of a plug-in's context parameters.</summary>
    public class ContextParam
    {
        public bool IsVAD;
        public bool Optional;
        public string Value;
    }

    /// <summary>
    /// A document that hands out configured parser instances: the instance an editor parses with, carrying
    /// the host's settings.
    /// </summary>
    public abstract class ParserHost : ExpressionDocument
    {
        /// <summary>A new instance with this one's settings, for an editor to parse with.</summary>
        public abstract ExpressionDocument GetConfiguredInstance();
    }

    /// <summary>
    /// The grammar of a plug-in's context expression (IVShellExtension.ContextExpr): "Key:Value" pairs joined
    /// by '|', e.g. 'DBServerSet:222652679|DBServerDatabaseSet:1954958991|PlanID:129262384'. Each pair is one
    /// token. The keys are the context parameters BeforeParse lists; a pair sets its parameter's Value. The
    /// completions are the keys not given yet, then the values GetContextParamValues lists for the key.
    /// </summary>
    public class ExpressionParser : ParserHost
    {
        public const char PairSeparator = '|';
        public const char ValueSeparator = ':';

        /// <summary>The context parameters and their values (rebuilt by BeforeParse before each parse).</summary>
        public List<KeyValuePair<ContextParamKey, ContextParam>> ContextParams;

        /// <summary>Runs before each parse step (it fills ContextParams); false stops the parse.</summary>
        public Func<ExpressionParser, bool> BeforeParse;

        /// <summary>The values that may be chosen for a parameter, by the parameter's name.</summary>
        public Func<string, ValuesInfo> GetContextParamValues;

        public override ExpressionDocument GetConfiguredInstance()
        {
            ExpressionParser instance = new ExpressionParser();
            instance.BeforeParse = BeforeParse;
            instance.GetContextParamValues = GetContextParamValues;
            return instance;
        }

        public override bool Parse(int pos, string text, SyntaxToken next, out int size, out List<SyntaxToken> found, out int errorPos)
        {
            found = new List<SyntaxToken>();
            errorPos = -1;
            int end = text.IndexOf(PairSeparator, pos);
            size = (end == -1 ? text.Length : end + 1) - pos;
            if (BeforeParse != null && !BeforeParse(this))
            {
                ErrorMessage = "The context parameters could not be read.";
                errorPos = pos;
                Status = TokenStatus.Unknown;
                return false;
            }
            string pair = text.Substring(pos, size).TrimEnd(PairSeparator);
            int colon = pair.IndexOf(ValueSeparator);
            string key = (colon == -1 ? pair : pair.Substring(0, colon)).Trim();
            KeyValuePair<ContextParamKey, ContextParam> param = FindParam(key);
            if (colon == -1 || (ContextParams != null && param.Key == null))
            {
                ErrorMessage = colon == -1 ? "'" + ValueSeparator + "' expected after '" + key + "'." : "Unknown context parameter '" + key + "'.";
                errorPos = pos;
                Status = TokenStatus.Unknown;
                return false;
            }
            if (param.Value != null)
                param.Value.Value = pair.Substring(colon + 1).Trim();
            found.Add(new SyntaxToken { Position = pos, Text = text.Substring(pos, size), NextNode = this, State = TokenStatus.Completed, Separator = PairSeparator.ToString() });
            // The expression is complete at its end once every required parameter has a pair.
            if (pos + size >= text.Length)
                Status = MissingKeys(text).Any() ? TokenStatus.Incomplete : TokenStatus.Completed;
            else
                Status = TokenStatus.Modified;
            return true;
        }

        public override bool GetCompletions(int offset, string input, out List<SyntaxToken> completions, out string message)
        {
            completions = new List<SyntaxToken>();
            message = null;
            if (BeforeParse != null)
                BeforeParse(this);
            string typed = input == null ? "" : input.Substring(0, Math.Min(Math.Max(offset, 0), input.Length));
            int start = typed.LastIndexOf(PairSeparator) + 1;
            string pair = typed.Substring(start);
            int colon = pair.IndexOf(ValueSeparator);
            if (colon == -1)
            {
                foreach (ContextParamKey key in MissingKeys(typed.Substring(0, start), true))
                    if (key.Name.StartsWith(pair.Trim(), StringComparison.OrdinalIgnoreCase))
                        completions.Add(new SyntaxToken { Position = start, Text = key.Name + ValueSeparator, Separator = "", IsOptional = key.IsOptional });
            }
            else
            {
                string name = pair.Substring(0, colon).Trim();
                string value = pair.Substring(colon + 1);
                ValuesInfo values = GetContextParamValues == null ? null : GetContextParamValues(name);
                List<string> list = new List<string>();
                if (values != null && values.ValueList != null && values.ValueList.List != null)
                    list.AddRange(values.ValueList.List);
                else if (values != null && values.DefaultValue != null)
                    list.Add(values.DefaultValue);
                foreach (string item in list.Where(d => d != null && d.StartsWith(value.Trim(), StringComparison.OrdinalIgnoreCase)))
                    completions.Add(new SyntaxToken { Position = start, Text = name + ValueSeparator + item, Separator = PairSeparator.ToString() });
            }
            if (completions.Count == 0)
            {
                message = "No completion at this point.";
                ErrorMessage = message;
                return false;
            }
            return true;
        }

        private KeyValuePair<ContextParamKey, ContextParam> FindParam(string name)
        {
            if (ContextParams == null)
                return default(KeyValuePair<ContextParamKey, ContextParam>);
            return ContextParams.FirstOrDefault(d => d.Key != null && d.Key.Name == name);
        }

        /// <summary>The parameters no pair of text gives (all of them, or the required ones only).</summary>
        private IEnumerable<ContextParamKey> MissingKeys(string text, bool all = false)
        {
            if (ContextParams == null)
                return Enumerable.Empty<ContextParamKey>();
            HashSet<string> given = new HashSet<string>(text.Split(PairSeparator)
                .Where(d => d.IndexOf(ValueSeparator) != -1)
                .Select(d => d.Substring(0, d.IndexOf(ValueSeparator)).Trim()));
            return ContextParams.Select(d => d.Key).Where(k => k != null && !given.Contains(k.Name) && (all || !k.IsOptional)).ToList();
        }
    }
}
