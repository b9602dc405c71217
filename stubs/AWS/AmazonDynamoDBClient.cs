// Stand-in for the AWS SDK for Unity (Amazon.DynamoDBv2): DynamoDB cannot be had here, so this small replacement keeps the tables in a JSON file under Application.persistentDataPath; what PutItem stores BatchGetItem returns.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Amazon.CognitoIdentity;
using Amazon.DynamoDBv2.Model;
using Amazon.Runtime;
using Newtonsoft.Json;
using UnityEngine;

namespace Amazon.DynamoDBv2
{
    public interface IAmazonDynamoDB
    {
        void BatchGetItemAsync(BatchGetItemRequest request, AmazonServiceCallback<BatchGetItemRequest, BatchGetItemResponse> callback);

        void PutItemAsync(PutItemRequest request, AmazonServiceCallback<PutItemRequest, PutItemResponse> callback);
    }

    /// <summary>
    /// Each call is carried out at once against the file; its callback runs on the next frame, from
    /// the frame loop, as the SDK's callbacks do.
    /// </summary>
    public class AmazonDynamoDBClient : IAmazonDynamoDB
    {
        /// <summary>
        /// A table: its key attribute names and its items. The key is learnt from the first
        /// BatchGetItem keys (DynamoDB keys name exactly the key attributes); until then a put
        /// replaces nothing.
        /// </summary>
        private class Table
        {
            public List<string> KeySchema;
            public List<Dictionary<string, AttributeValue>> Items = new List<Dictionary<string, AttributeValue>>();
        }

        private static readonly object fileLock = new object();
        private static readonly JsonSerializerSettings jsonSettings = new JsonSerializerSettings
        {
            NullValueHandling = NullValueHandling.Ignore,
            Formatting = Formatting.Indented
        };

        private readonly RegionEndpoint region;

        /// <summary>
        /// The credentials argument is ignored here and no call is signed or checked, unlike the
        /// SDK client, which signs every request with the credentials it is given.
        /// </summary>
        public AmazonDynamoDBClient(CognitoAWSCredentials credentials, RegionEndpoint region)
        {
            this.region = region;
        }

        private string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "dynamodb-" + region.SystemName + ".json"); }
        }

        public void BatchGetItemAsync(BatchGetItemRequest request, AmazonServiceCallback<BatchGetItemRequest, BatchGetItemResponse> callback)
        {
            BatchGetItemResponse response = null;
            Exception error = null;
            try
            {
                response = BatchGetItem(request);
            }
            catch (Exception e)
            {
                error = e;
            }
            Deliver(callback, new AmazonServiceResult<BatchGetItemRequest, BatchGetItemResponse>(response, error));
        }

        public void PutItemAsync(PutItemRequest request, AmazonServiceCallback<PutItemRequest, PutItemResponse> callback)
        {
            PutItemResponse response = null;
            Exception error = null;
            try
            {
                response = PutItem(request);
            }
            catch (Exception e)
            {
                error = e;
            }
            Deliver(callback, new AmazonServiceResult<PutItemRequest, PutItemResponse>(response, error));
        }

        private static void Deliver<TRequest, TResponse>(AmazonServiceCallback<TRequest, TResponse> callback, AmazonServiceResult<TRequest, TResponse> result)
        {
            if (callback != null)
            {
                AmazonMainThreadDispatcher.Enqueue(() => callback(result));
            }
        }

        /// <summary>
        /// This stub puts no limit on how many keys one batch may ask for and never returns
        /// UnprocessedKeys, unlike DynamoDB, which rejects a batch of more than 100 keys.
        /// </summary>
        private BatchGetItemResponse BatchGetItem(BatchGetItemRequest request)
        {
            if (request == null || request.RequestItems == null || request.RequestItems.Count == 0)
            {
                throw new ArgumentException("BatchGetItem needs RequestItems.");
            }

            lock (fileLock)
            {
                Dictionary<string, Table> tables = Load();
                bool learnt = false;
                var responses = new Dictionary<string, List<Dictionary<string, AttributeValue>>>();
                foreach (KeyValuePair<string, KeysAndAttributes> wanted in request.RequestItems)
                {
                    Table table = GetTable(tables, wanted.Key);
                    List<Dictionary<string, AttributeValue>> keys = wanted.Value.Keys ?? new List<Dictionary<string, AttributeValue>>();
                    if (table.KeySchema == null && keys.Count > 0)
                    {
                        table.KeySchema = keys[0].Keys.OrderBy(k => k, StringComparer.Ordinal).ToList();
                        table.Items = DropOlderDuplicates(table);
                        learnt = true;
                    }

                    var found = new List<Dictionary<string, AttributeValue>>();
                    foreach (Dictionary<string, AttributeValue> key in keys)
                    {
                        Dictionary<string, AttributeValue> item = table.Items.LastOrDefault(i => Matches(i, key, key.Keys));
                        if (item != null)
                        {
                            found.Add(item);
                        }
                    }
                    responses[wanted.Key] = found;
                }
                if (learnt)
                {
                    Save(tables);
                }
                return new BatchGetItemResponse { Responses = responses };
            }
        }

        private PutItemResponse PutItem(PutItemRequest request)
        {
            if (request == null || string.IsNullOrEmpty(request.TableName) || request.Item == null)
            {
                throw new ArgumentException("PutItem needs a TableName and an Item.");
            }

            lock (fileLock)
            {
                Dictionary<string, Table> tables = Load();
                // A table name not seen before is created empty here rather than failing, unlike
                // DynamoDB, which answers a request for a table that does not exist with
                // ResourceNotFoundException; the same holds for BatchGetItem.
                Table table = GetTable(tables, request.TableName);
                if (table.KeySchema != null)
                {
                    if (!table.KeySchema.All(request.Item.ContainsKey))
                    {
                        throw new ArgumentException("The item lacks a key attribute of " + request.TableName + ": " + string.Join(", ", table.KeySchema.ToArray()));
                    }
                    table.Items.RemoveAll(i => Matches(i, request.Item, table.KeySchema));
                }
                table.Items.Add(request.Item);
                Save(tables);
                return new PutItemResponse();
            }
        }

        private static Table GetTable(Dictionary<string, Table> tables, string name)
        {
            Table table;
            if (!tables.TryGetValue(name, out table))
            {
                table = new Table();
                tables[name] = table;
            }
            return table;
        }

        private static bool Matches(Dictionary<string, AttributeValue> item, Dictionary<string, AttributeValue> key, IEnumerable<string> keyNames)
        {
            foreach (string name in keyNames)
            {
                AttributeValue value, wanted;
                if (!item.TryGetValue(name, out value) || !key.TryGetValue(name, out wanted) || !value.SameAs(wanted))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Keeps only the latest item for each key.
        /// </summary>
        private static List<Dictionary<string, AttributeValue>> DropOlderDuplicates(Table table)
        {
            var kept = new List<Dictionary<string, AttributeValue>>();
            for (int i = table.Items.Count - 1; i >= 0; i--)
            {
                Dictionary<string, AttributeValue> item = table.Items[i];
                if (!kept.Any(k => Matches(k, item, table.KeySchema)))
                {
                    kept.Insert(0, item);
                }
            }
            return kept;
        }

        private Dictionary<string, Table> Load()
        {
            string path = FilePath;
            if (!File.Exists(path))
            {
                return new Dictionary<string, Table>();
            }
            return JsonConvert.DeserializeObject<Dictionary<string, Table>>(File.ReadAllText(path), jsonSettings) ?? new Dictionary<string, Table>();
        }

        private void Save(Dictionary<string, Table> tables)
        {
            string path = FilePath;
            string temp = path + ".tmp";
            File.WriteAllText(temp, JsonConvert.SerializeObject(tables, jsonSettings));
            File.Move(temp, path, true);
        }
    }
}
