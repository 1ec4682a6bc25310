using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Engine.MultiThreading.Web.Expressions;
using Engine.MultiThreading.Web.Rules;

namespace Engine.MultiThreading.Web
{
	/// <summary>
	/// A node of the tree of expressions a session extracts from each page: the expression runs on
	/// the page text, and each child runs on every value its parent finds.
	/// </summary>
	public class ParsedText
	{
		/// <summary>
		/// The session's additional rules, one of each type.
		/// </summary>
		public static Dictionary<Type, ParsedTextAdditionalRule> AllSessionRules = new Dictionary<Type, ParsedTextAdditionalRule>();

		public RegularExpression Expression;
		public bool IsMatchCase;
		public bool IsMatchNewLine;
		public bool IsRemoveHtmlTags;
		public bool IsMultiLine;
		public ParsedTextAdditionalRule Rule;
		public bool IsTrim;
		public List<ParsedText> Childs = new List<ParsedText>();

		/// <summary>
		/// Without isMatchCase the case is ignored; isMatchNewLine lets "." match a new line;
		/// isMultiLine makes ^ and $ match at each line; rule, when not null, decides which values
		/// are kept.
		/// </summary>
		public ParsedText( RegularExpression expression, bool isMatchCase, bool isMatchNewLine, bool isRemoveHtmlTags, bool isMultiLine, ParsedTextAdditionalRule rule, bool isTrim )
		{
			Expression = expression;
			IsMatchCase = isMatchCase;
			IsMatchNewLine = isMatchNewLine;
			IsRemoveHtmlTags = isRemoveHtmlTags;
			IsMultiLine = isMultiLine;
			Rule = rule;
			IsTrim = isTrim;
		}

		/// <summary>
		/// The values the expression finds in text (group 1 of each match, or the whole match when
		/// the expression has no group), each with what the children find in it. Empty values and
		/// the values the rule refuses are left out.
		/// </summary>
		public List<ParsedMatch> Parse( string text )
		{
			RegexOptions options = ( IsMatchCase ? RegexOptions.None : RegexOptions.IgnoreCase ) |
				( IsMatchNewLine ? RegexOptions.Singleline : RegexOptions.None ) | ( IsMultiLine ? RegexOptions.Multiline : RegexOptions.None );
			List<ParsedMatch> result = new List<ParsedMatch>();
			foreach ( Match match in Regex.Matches( text, Expression.Pattern, options ) )
			{
				string value = match.Groups[match.Groups.Count > 1 ? 1 : 0].Value;
				if ( IsRemoveHtmlTags )
				{
					value = Regex.Replace( value, "<[^>]*>", " " );
				}
				if ( IsTrim )
				{
					value = value.Trim();
				}
				if ( value == string.Empty || ( Rule != null && !Rule.IsValid( value ) ) )
				{
					continue;
				}
				ParsedMatch parsedMatch = new ParsedMatch( Expression.Name, value );
				foreach ( ParsedText child in Childs )
				{
					parsedMatch.Childs.AddRange( child.Parse( value ) );
				}
				result.Add( parsedMatch );
			}
			return result;
		}
	}

	/// <summary>
	/// A value a ParsedText found, with the name of its expression and what its children found in it.
	/// </summary>
	public class ParsedMatch
	{
		public string Name;
		public string Value;
		public List<ParsedMatch> Childs = new List<ParsedMatch>();

		public ParsedMatch( string name, string value )
		{
			Name = name;
			Value = value;
		}
	}
}
