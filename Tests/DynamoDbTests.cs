using System;
using System.Collections.Generic;
using System.IO;
using Amazon;
using Amazon.CognitoIdentity;
using Amazon.DynamoDBv2;
using Amazon.DynamoDBv2.Model;
using Amazon.Runtime;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// LeaderBoard reaches DynamoDB only with a Facebook login, which the Facebook stand-in never
    /// gives, so the DynamoDB replacement is driven with LeaderBoard's own request shapes.
    /// </summary>
    [Collection("Engine")]
    public class DynamoDbTests
    {
        [Fact]
        public void PutItemThenBatchGetItemReturnsTheStoredItem()
        {
            EngineLoop.Reset(Path.Combine(Path.GetTempPath(), "dynamodb-tests-" + Guid.NewGuid().ToString("N")));
            var credentials = new CognitoAWSCredentials("pool", RegionEndpoint.USEast1);

            AmazonServiceResult<PutItemRequest, PutItemResponse> put = null;
            new AmazonDynamoDBClient(credentials, RegionEndpoint.USEast1).PutItemAsync(new PutItemRequest
            {
                TableName = "users_by_item",
                Item = new Dictionary<string, AttributeValue>
                {
                    { "UserID", new AttributeValue { S = "42" } },
                    { "ItemID", new AttributeValue { S = "adv1" } },
                    { "perc", new AttributeValue { N = "82" } },
                    { "score", new AttributeValue { N = "3" } },
                }
            }, result => put = result);
            Assert.True(EngineLoop.RunUntil(() => put != null, 5));
            Assert.Null(put.Exception);

            AmazonServiceResult<BatchGetItemRequest, BatchGetItemResponse> got = null;
            var keys = new List<Dictionary<string, AttributeValue>>
            {
                new Dictionary<string, AttributeValue> { { "UserID", new AttributeValue { S = "42" } }, { "ItemID", new AttributeValue { S = "adv1" } } },
                new Dictionary<string, AttributeValue> { { "UserID", new AttributeValue { S = "43" } }, { "ItemID", new AttributeValue { S = "adv1" } } },
            };
            new AmazonDynamoDBClient(credentials, RegionEndpoint.USEast1).BatchGetItemAsync(new BatchGetItemRequest
            {
                RequestItems = new Dictionary<string, KeysAndAttributes> { { "users_by_item", new KeysAndAttributes { Keys = keys } } }
            }, result => got = result);
            Assert.True(EngineLoop.RunUntil(() => got != null, 5));

            Assert.Null(got.Exception);
            Dictionary<string, AttributeValue> item = Assert.Single(got.Response.Responses["users_by_item"]);
            Assert.Equal("42", item["UserID"].S);
            Assert.Equal("3", item["score"].N);
            Assert.Equal("82", item["perc"].N);
        }
    }
}
