// Stand-in for the AWS SDK for Unity (Amazon.DynamoDBv2.Model): the request, response and attribute types DynamoDB calls use.
using System.Collections.Generic;
using System.Globalization;

namespace Amazon.DynamoDBv2.Model
{
    /// <summary>
    /// One attribute: a string (S) or a number written as text (N).
    /// </summary>
    public class AttributeValue
    {
        public string S { get; set; }

        public string N { get; set; }

        /// <summary>
        /// The same type and value; numbers compare by value, so "82" equals "82.0".
        /// </summary>
        internal bool SameAs(AttributeValue other)
        {
            if (other == null)
            {
                return false;
            }
            if (N != null || other.N != null)
            {
                decimal a, b;
                if (N != null && other.N != null
                    && decimal.TryParse(N, NumberStyles.Float, CultureInfo.InvariantCulture, out a)
                    && decimal.TryParse(other.N, NumberStyles.Float, CultureInfo.InvariantCulture, out b))
                {
                    return a == b;
                }
                return N == other.N && S == other.S;
            }
            return S == other.S;
        }
    }

    public class KeysAndAttributes
    {
        public List<Dictionary<string, AttributeValue>> Keys { get; set; }
    }

    public class BatchGetItemRequest
    {
        /// <summary>
        /// Table name to the keys of the items wanted from it.
        /// </summary>
        public Dictionary<string, KeysAndAttributes> RequestItems { get; set; }
    }

    public class BatchGetItemResponse
    {
        /// <summary>
        /// Table name to the items found; keys with no item are left out.
        /// </summary>
        public Dictionary<string, List<Dictionary<string, AttributeValue>>> Responses { get; set; }
    }

    public class PutItemRequest
    {
        public string TableName { get; set; }

        public Dictionary<string, AttributeValue> Item { get; set; }
    }

    public class PutItemResponse
    {
    }
}
