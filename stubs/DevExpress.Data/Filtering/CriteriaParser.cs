// Stand-in for the criteria-language parser of DevExpress.Data.Filtering (CriteriaOperator.Parse):
// turns criteria text such as "[Order.ID] = ? And [Status] In (1, 2)" into the operator tree.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace DevExpress.Data.Filtering
{
    internal sealed class CriteriaParser
    {
        enum K { End, Prop, Name, Num, Str, Date, Guid, Param, Op, Open, Close, Comma, CondOpen, CondClose, Dot }
        struct Tok { public K Kind; public string Text; public object Value; }

        readonly List<Tok> toks = new List<Tok>();
        readonly object[] pars;
        int pos, parIndex;

        CriteriaParser(string text, object[] parameters) { pars = parameters ?? new object[0]; Lex(text); }

        public static CriteriaOperator Parse(string text, object[] parameters)
        {
            if (string.IsNullOrWhiteSpace(text)) return null;
            var p = new CriteriaParser(text, parameters);
            var r = p.Or();
            if (p.Peek.Kind != K.End) throw new CriteriaParserException("Unexpected '" + p.Peek.Text + "' in criteria: " + text);
            return r;
        }

        void Lex(string s)
        {
            int i = 0;
            while (i < s.Length)
            {
                char c = s[i];
                if (char.IsWhiteSpace(c)) { i++; continue; }
                var prev = toks.Count > 0 ? toks[toks.Count - 1].Kind : K.End;
                if (c == '[')
                {
                    if (prev == K.Prop || prev == K.CondClose || (prev == K.Name && !char.IsWhiteSpace(s[i - 1]) && !IsKeyword(toks[toks.Count - 1].Text)))
                    { Add(K.CondOpen, "["); i++; continue; }
                    int j = s.IndexOf(']', i);
                    if (j < 0) throw new CriteriaParserException("Missing ']' in criteria: " + s);
                    Add(K.Prop, s.Substring(i + 1, j - i - 1).Trim()); i = j + 1; continue;
                }
                if (c == ']') { Add(K.CondClose, "]"); i++; continue; }
                if (c == '(') { Add(K.Open, "("); i++; continue; }
                if (c == ')') { Add(K.Close, ")"); i++; continue; }
                if (c == ',') { Add(K.Comma, ","); i++; continue; }
                if (c == '?') { Add(K.Param, "?"); i++; continue; }
                if (c == '\'')
                {
                    var sb = new StringBuilder(); i++;
                    while (true)
                    {
                        if (i >= s.Length) throw new CriteriaParserException("Unclosed string in criteria: " + s);
                        if (s[i] == '\'') { if (i + 1 < s.Length && s[i + 1] == '\'') { sb.Append('\''); i += 2; continue; } i++; break; }
                        sb.Append(s[i++]);
                    }
                    toks.Add(new Tok { Kind = K.Str, Text = sb.ToString(), Value = sb.ToString() }); continue;
                }
                if (c == '#')
                {
                    int j = s.IndexOf('#', i + 1);
                    // A date literal with no closing '#' makes IndexOf return -1, so Substring
                    // throws ArgumentOutOfRangeException in this stub; the DevExpress parser
                    // reports malformed criteria text with a CriteriaParserException.
                    var d = DateTime.Parse(s.Substring(i + 1, j - i - 1), CultureInfo.InvariantCulture);
                    toks.Add(new Tok { Kind = K.Date, Text = s.Substring(i, j - i + 1), Value = d }); i = j + 1; continue;
                }
                if (c == '{')
                {
                    int j = s.IndexOf('}', i + 1);
                    // Likewise, a GUID literal with no closing '}' throws
                    // ArgumentOutOfRangeException from Substring here, not the
                    // CriteriaParserException that the DevExpress parser raises for malformed
                    // criteria text.
                    toks.Add(new Tok { Kind = K.Guid, Value = Guid.Parse(s.Substring(i + 1, j - i - 1)) }); i = j + 1; continue;
                }
                if (char.IsDigit(c) || (c == '.' && i + 1 < s.Length && char.IsDigit(s[i + 1])))
                {
                    int j = i;
                    while (j < s.Length && (char.IsDigit(s[j]) || s[j] == '.')) j++;
                    var num = s.Substring(i, j - i);
                    object v;
                    char suf = j < s.Length ? char.ToLowerInvariant(s[j]) : ' ';
                    if (suf == 'm') { v = decimal.Parse(num, CultureInfo.InvariantCulture); j++; }
                    else if (suf == 'f') { v = float.Parse(num, CultureInfo.InvariantCulture); j++; }
                    else if (suf == 'l') { v = long.Parse(num, CultureInfo.InvariantCulture); j++; }
                    else if (num.Contains(".")) v = double.Parse(num, CultureInfo.InvariantCulture);
                    else if (int.TryParse(num, NumberStyles.None, CultureInfo.InvariantCulture, out var iv)) v = iv;
                    else v = long.Parse(num, CultureInfo.InvariantCulture);
                    toks.Add(new Tok { Kind = K.Num, Text = num, Value = v }); i = j; continue;
                }
                if (char.IsLetter(c) || c == '_' || c == '^')
                {
                    int j = i;
                    while (j < s.Length && (char.IsLetterOrDigit(s[j]) || s[j] == '_' || s[j] == '^' || (s[j] == '.' && j + 1 < s.Length && (char.IsLetter(s[j + 1]) || s[j + 1] == '_')))) j++;
                    Add(K.Name, s.Substring(i, j - i)); i = j; continue;
                }
                if (c == '.') { Add(K.Dot, "."); i++; continue; }
                string two = i + 1 < s.Length ? s.Substring(i, 2) : null;
                if (two == "<>" || two == "!=" || two == "==" || two == "<=" || two == ">=" || two == "&&" || two == "||") { Add(K.Op, two); i += 2; continue; }
                if ("=<>!+-*/%&|^~".IndexOf(c) >= 0) { Add(K.Op, c.ToString()); i++; continue; }
                throw new CriteriaParserException("Unexpected character '" + c + "' in criteria: " + s);
            }
            toks.Add(new Tok { Kind = K.End, Text = "" });
        }

        static bool IsKeyword(string w) => Array.IndexOf(new[] { "and", "or", "not", "in", "like", "is", "between" }, w.ToLowerInvariant()) >= 0;
        void Add(K kind, string text) => toks.Add(new Tok { Kind = kind, Text = text });
        Tok Peek => toks[pos];
        Tok Next() => toks[pos++];
        bool IsWord(string w, int ahead = 0) => toks[Math.Min(pos + ahead, toks.Count - 1)].Kind == K.Name && string.Equals(toks[pos + ahead].Text, w, StringComparison.OrdinalIgnoreCase);
        bool IsOp(params string[] ops) { if (Peek.Kind != K.Op) return false; foreach (var o in ops) if (Peek.Text == o) return true; return false; }
        void Expect(K kind) { if (Next().Kind != kind) throw new CriteriaParserException("Syntax error in criteria near '" + toks[pos - 1].Text + "'"); }

        CriteriaOperator Or()
        {
            var l = And();
            while (IsWord("or") || IsOp("||")) { pos++; l = Join(GroupOperatorType.Or, l, And()); }
            return l;
        }
        CriteriaOperator And()
        {
            var l = Not();
            while (IsWord("and") || IsOp("&&")) { pos++; l = Join(GroupOperatorType.And, l, Not()); }
            return l;
        }
        static CriteriaOperator Join(GroupOperatorType t, CriteriaOperator l, CriteriaOperator r)
        {
            if (l is GroupOperator g && g.OperatorType == t) { g.Operands.Add(r); return g; }
            return new GroupOperator(t, l, r);
        }
        CriteriaOperator Not()
        {
            if (IsWord("not") || IsOp("!")) { pos++; return new UnaryOperator(UnaryOperatorType.Not, Not()); }
            return Comparison();
        }
        CriteriaOperator Comparison()
        {
            var l = Additive();
            while (true)
            {
                if (IsOp("=", "==")) { pos++; l = new BinaryOperator(l, Additive(), BinaryOperatorType.Equal); }
                else if (IsOp("<>", "!=")) { pos++; l = new BinaryOperator(l, Additive(), BinaryOperatorType.NotEqual); }
                else if (IsOp("<")) { pos++; l = new BinaryOperator(l, Additive(), BinaryOperatorType.Less); }
                else if (IsOp("<=")) { pos++; l = new BinaryOperator(l, Additive(), BinaryOperatorType.LessOrEqual); }
                else if (IsOp(">")) { pos++; l = new BinaryOperator(l, Additive(), BinaryOperatorType.Greater); }
                else if (IsOp(">=")) { pos++; l = new BinaryOperator(l, Additive(), BinaryOperatorType.GreaterOrEqual); }
                else if (IsWord("like")) { pos++; l = new BinaryOperator(l, Additive(), BinaryOperatorType.Like); }
                else if (IsWord("is"))
                {
                    pos++; bool not = IsWord("not"); if (not) pos++;
                    if (!IsWord("null")) throw new CriteriaParserException("'Null' expected after 'Is'");
                    pos++; l = new NullOperator(l); if (not) l = new UnaryOperator(UnaryOperatorType.Not, l);
                }
                else if (IsWord("in") || (IsWord("not") && IsWord("in", 1)))
                {
                    bool not = IsWord("not"); pos += not ? 2 : 1;
                    Expect(K.Open);
                    var list = new List<CriteriaOperator>();
                    if (Peek.Kind != K.Close) { list.Add(Or()); while (Peek.Kind == K.Comma) { pos++; list.Add(Or()); } }
                    Expect(K.Close);
                    l = new InOperator(l, list); if (not) l = new UnaryOperator(UnaryOperatorType.Not, l);
                }
                else if (IsWord("between"))
                {
                    pos++; Expect(K.Open); var b = Or(); Expect(K.Comma); var e = Or(); Expect(K.Close);
                    l = new BetweenOperator(l, b, e);
                }
                else return l;
            }
        }
        CriteriaOperator Additive()
        {
            var l = Multiplicative();
            while (IsOp("+", "-", "&", "|", "^"))
            {
                var o = Next().Text;
                var t = o == "+" ? BinaryOperatorType.Plus : o == "-" ? BinaryOperatorType.Minus : o == "&" ? BinaryOperatorType.BitwiseAnd : o == "|" ? BinaryOperatorType.BitwiseOr : BinaryOperatorType.BitwiseXor;
                l = new BinaryOperator(l, Multiplicative(), t);
            }
            return l;
        }
        CriteriaOperator Multiplicative()
        {
            var l = Unary();
            while (IsOp("*", "/", "%"))
            {
                var o = Next().Text;
                l = new BinaryOperator(l, Unary(), o == "*" ? BinaryOperatorType.Multiply : o == "/" ? BinaryOperatorType.Divide : BinaryOperatorType.Modulo);
            }
            return l;
        }
        CriteriaOperator Unary()
        {
            if (IsOp("-"))
            {
                pos++;
                var v = Unary();
                if (v is OperandValue ov && ov.Value != null && !(ov.Value is string)) return new OperandValue(CriteriaEvaluator.Binary(BinaryOperatorType.Minus, 0, ov.Value));
                return new UnaryOperator(UnaryOperatorType.Minus, v);
            }
            if (IsOp("+")) { pos++; return Unary(); }
            if (IsOp("~")) { pos++; return new UnaryOperator(UnaryOperatorType.BitwiseNot, Unary()); }
            return Primary();
        }
        CriteriaOperator Primary()
        {
            var t = Next();
            switch (t.Kind)
            {
                case K.Num: case K.Str: case K.Date: case K.Guid: return new OperandValue(t.Value);
                case K.Param:
                    if (parIndex >= pars.Length) throw new CriteriaParserException("Too few parameters for the criteria");
                    var pv = pars[parIndex++];
                    return pv as CriteriaOperator ?? new OperandValue(pv);
                case K.Open: { var e = Or(); Expect(K.Close); return e; }
                case K.Prop: return PropertyTail(t.Text);
                case K.Name:
                    if (string.Equals(t.Text, "null", StringComparison.OrdinalIgnoreCase)) return new OperandValue(null);
                    if (string.Equals(t.Text, "true", StringComparison.OrdinalIgnoreCase)) return new OperandValue(true);
                    if (string.Equals(t.Text, "false", StringComparison.OrdinalIgnoreCase)) return new OperandValue(false);
                    int dot = t.Text.LastIndexOf('.');
                    if (Peek.Kind == K.Open && dot > 0 && Enum.TryParse(t.Text.Substring(dot + 1), true, out Aggregate ag))
                        return AggregateTail(t.Text.Substring(0, dot), null, ag);
                    if (Peek.Kind == K.Open)
                    {
                        pos++;
                        var args = new List<CriteriaOperator>();
                        if (Peek.Kind != K.Close) { args.Add(Or()); while (Peek.Kind == K.Comma) { pos++; args.Add(Or()); } }
                        Expect(K.Close);
                        if (Enum.TryParse(t.Text, true, out FunctionOperatorType f) && f != FunctionOperatorType.Custom && f != FunctionOperatorType.None)
                            return new FunctionOperator(f, args);
                        return new FunctionOperator(t.Text, args.ToArray());
                    }
                    return PropertyTail(t.Text);
            }
            throw new CriteriaParserException("Syntax error in criteria near '" + t.Text + "'");
        }
        CriteriaOperator PropertyTail(string name)
        {
            if (Peek.Kind != K.CondOpen && !(Peek.Kind == K.Dot && toks[pos + 1].Kind == K.Name && Enum.TryParse(toks[pos + 1].Text, true, out Aggregate _)))
            {
                // "Coll.Count()" without a condition
                int dot = name.LastIndexOf('.');
                if (dot > 0 && Peek.Kind == K.Open && Enum.TryParse(name.Substring(dot + 1), true, out Aggregate a0))
                    return AggregateTail(name.Substring(0, dot), null, a0);
                return new OperandProperty(name);
            }
            CriteriaOperator cond = null;
            if (Peek.Kind == K.CondOpen)
            {
                pos++;
                if (Peek.Kind != K.CondClose) cond = Or();
                Expect(K.CondClose);
            }
            if (Peek.Kind != K.Dot) return new AggregateOperand(new OperandProperty(name), null, Aggregate.Exists, cond);
            pos++;
            var fn = Next().Text;
            if (!Enum.TryParse(fn, true, out Aggregate agg)) throw new CriteriaParserException("Unknown aggregate '" + fn + "'");
            return AggregateTail(name, cond, agg);
        }
        CriteriaOperator AggregateTail(string coll, CriteriaOperator cond, Aggregate agg)
        {
            Expect(K.Open);
            CriteriaOperator expr = Peek.Kind == K.Close ? null : Or();
            Expect(K.Close);
            return new AggregateOperand(new OperandProperty(coll), expr, agg, cond);
        }
    }

    public class CriteriaParserException : Exception
    {
        public CriteriaParserException(string message) : base(message) { }
    }
}
