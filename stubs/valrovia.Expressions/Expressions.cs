// Stands in for valrovia.Expressions: parses and evaluates calls of identifiers, integers and 'quoted' strings.
using System;
using System.Collections.Generic;

namespace valrovia.Expressions
{
    public enum TokenType { Identifier, Integer, String }

    public class Token
    {
        public Token(string text, TokenType type) { Text = text; Type = type; }
        public string Text { get; }
        public TokenType Type { get; }
    }

    public interface IExpressionVisitor
    {
        void Visit(Expression expression);
        void Visit(ExpressionOperand operand);
        void Visit(ExpressionBinaryOperator binary);
        void Visit(ExpressionUnaryOperator unary);
        void Visit(ExpressionFunction function);
    }

    public delegate object FunctionHandler(string name, IList<ExpressionNode> arguments, EvaluationContext context);

    public class EvaluationContext
    {
        public event FunctionHandler InvokeFunction;

        public object Call(string name, IList<ExpressionNode> arguments) => InvokeFunction?.Invoke(name, arguments, this);
    }

    public abstract class ExpressionNode
    {
        public abstract object Evaluate(EvaluationContext context);
        public abstract void Accept(IExpressionVisitor visitor);
    }

    public class ExpressionOperand : ExpressionNode
    {
        public ExpressionOperand(Token token) { Token = token; }
        public Token Token { get; }

        // Integers give a long; strings and identifiers give their text.
        public override object Evaluate(EvaluationContext context) =>
            Token.Type == TokenType.Integer ? long.Parse(Token.Text) : Token.Text;

        public override void Accept(IExpressionVisitor visitor) => visitor.Visit(this);
    }

    public class ExpressionFunction : ExpressionNode
    {
        public ExpressionFunction(Token token, IList<ExpressionNode> args) { Token = token; Args = args; }
        public Token Token { get; }
        public IList<ExpressionNode> Args { get; }

        public override object Evaluate(EvaluationContext context) => context.Call(Token.Text, Args);
        public override void Accept(IExpressionVisitor visitor) => visitor.Visit(this);
    }

    public abstract class ExpressionBinaryOperator : ExpressionNode { }

    public abstract class ExpressionUnaryOperator : ExpressionNode { }

    // call := Identifier '(' [node {',' node}] ')'; node := call | Identifier | Integer | 'string'
    public class Expression
    {
        private readonly string text;
        private int pos;

        public Expression(string expression)
        {
            text = expression;
            Root = ParseNode();
            Skip();
            if (pos < text.Length) throw Error();
        }

        public ExpressionNode Root { get; }

        public void Accept(IExpressionVisitor visitor) => visitor.Visit(this);

        private ExpressionNode ParseNode()
        {
            Token token = ReadToken();
            if (token.Type != TokenType.Identifier || !Take('(')) return new ExpressionOperand(token);
            var args = new List<ExpressionNode>();
            if (!Take(')'))
            {
                do args.Add(ParseNode()); while (Take(','));
                if (!Take(')')) throw Error();
            }
            return new ExpressionFunction(token, args);
        }

        private Token ReadToken()
        {
            Skip();
            int start = pos;
            if (pos < text.Length && text[pos] == '\'')
            {
                int end = text.IndexOf('\'', pos + 1);
                if (end < 0) throw Error();
                pos = end + 1;
                return new Token(text.Substring(start + 1, end - start - 1), TokenType.String);
            }
            bool digits = pos < text.Length && char.IsDigit(text[pos]);
            while (pos < text.Length && (digits ? char.IsDigit(text[pos]) : char.IsLetterOrDigit(text[pos]) || text[pos] == '_')) pos++;
            if (pos == start) throw Error();
            return new Token(text.Substring(start, pos - start), digits ? TokenType.Integer : TokenType.Identifier);
        }

        private bool Take(char c)
        {
            Skip();
            if (pos >= text.Length || text[pos] != c) return false;
            pos++;
            return true;
        }

        private void Skip()
        {
            while (pos < text.Length && char.IsWhiteSpace(text[pos])) pos++;
        }

        private FormatException Error() => new FormatException("Unexpected input at " + pos + " in: " + text);
    }
}
