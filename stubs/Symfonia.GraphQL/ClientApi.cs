// Stand-in for the generated client of the cloud GraphQL API (Symfonia.GraphQL.ClientApi): query
// builders that write the selection the callers ask for, filter inputs written as GraphQL literals,
// and a client that posts the query to <api>/graphql with the user's token and reads the answer.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Symfonia.GraphQL.ClientApi
{
    /// <summary>A selection set: each field with its arguments and, for objects, its own selection.</summary>
    public abstract class GraphQlQueryBuilder
    {
        private readonly List<(string Name, string Arguments, GraphQlQueryBuilder Selection)> fields =
            new List<(string, string, GraphQlQueryBuilder)>();

        protected void WithField(string name, GraphQlQueryBuilder selection = null, string arguments = null)
        {
            fields.Add((name, arguments, selection));
        }

        public string Build()
        {
            var builder = new StringBuilder("{");
            foreach (var field in fields)
            {
                builder.Append(' ').Append(field.Name);
                if (!string.IsNullOrEmpty(field.Arguments))
                {
                    builder.Append('(').Append(field.Arguments).Append(')');
                }

                if (field.Selection != null)
                {
                    builder.Append(' ').Append(field.Selection.Build());
                }
            }

            return builder.Append(" }").ToString();
        }
    }

    public class QueryQueryBuilder : GraphQlQueryBuilder
    {
        public QueryQueryBuilder WithGetKSeFSettings(GetKSeFSettingsResponseQueryBuilder selection)
        {
            WithField("getKSeFSettings", selection);
            return this;
        }

        public QueryQueryBuilder WithRoleAssignments(RoleAssignmentsCollectionSegmentQueryBuilder selection, RoleAssignmentFilterInput filter = null)
        {
            WithField("roleAssignments", selection, filter == null ? null : "where: " + GraphQlInput.Write(filter));
            return this;
        }
    }

    public class GetKSeFSettingsResponseQueryBuilder : GraphQlQueryBuilder
    {
        public GetKSeFSettingsResponseQueryBuilder WithAllFields()
        {
            WithField("authorized");
            return this;
        }
    }

    public class RoleAssignmentsCollectionSegmentQueryBuilder : GraphQlQueryBuilder
    {
        public RoleAssignmentsCollectionSegmentQueryBuilder WithItems(RoleAssignmentQueryBuilder selection)
        {
            WithField("items", selection);
            return this;
        }
    }

    public class RoleAssignmentQueryBuilder : GraphQlQueryBuilder
    {
        public RoleAssignmentQueryBuilder WithUser(UserQueryBuilder selection)
        {
            WithField("user", selection);
            return this;
        }
    }

    public class UserQueryBuilder : GraphQlQueryBuilder
    {
        public UserQueryBuilder WithEmail()
        {
            WithField("email");
            return this;
        }
    }

    public class RoleAssignmentFilterInput
    {
        public UuidOperationFilterInput CompanyId { get; set; }

        public RoleFilterInput Role { get; set; }
    }

    public class RoleFilterInput
    {
        public StringOperationFilterInput Name { get; set; }
    }

    public class UuidOperationFilterInput
    {
        public Guid? Eq { get; set; }
    }

    public class StringOperationFilterInput
    {
        public string Eq { get; set; }
    }

    /// <summary>Writes an input object as a GraphQL literal: camel-case names, a set property that holds null as null.</summary>
    internal static class GraphQlInput
    {
        public static string Write(object input)
        {
            if (input == null)
            {
                return "null";
            }

            if (input is string || input is Guid)
            {
                return JsonConvert.ToString(input.ToString());
            }

            var properties = input.GetType().GetProperties()
                .Select(p => char.ToLowerInvariant(p.Name[0]) + p.Name.Substring(1) + ": " + Write(p.GetValue(input)));
            return "{" + string.Join(", ", properties) + "}";
        }
    }

    /// <summary>The result of the KSeF authorisation of the company; other answers than these two read as other values.</summary>
    [JsonConverter(typeof(KSeFAuthResultConverter))]
    public enum KSeFAuthResult
    {
        NotSet,
        Unknown
    }

    internal class KSeFAuthResultConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType) => objectType == typeof(KSeFAuthResult);

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            var text = (reader.Value as string ?? string.Empty).Replace("_", string.Empty);
            return Enum.TryParse(text, true, out KSeFAuthResult value) ? value : (KSeFAuthResult)(-1);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) => writer.WriteValue(value.ToString());
    }

    public class GetKSeFSettingsResponse
    {
        public KSeFAuthResult? Authorized { get; set; }
    }

    public class User
    {
        public string Email { get; set; }
    }

    public class RoleAssignment
    {
        public User User { get; set; }
    }

    public class RoleAssignmentsCollectionSegment
    {
        public List<RoleAssignment> Items { get; set; }
    }

    public class Query
    {
        public GetKSeFSettingsResponse GetKSeFSettings { get; set; }

        public RoleAssignmentsCollectionSegment RoleAssignments { get; set; }
    }

    public class GraphQlQueryError
    {
        public string Message { get; set; }
    }

    public class GraphQlResponse<T>
    {
        public T Data { get; set; }

        public List<GraphQlQueryError> Errors { get; set; }
    }

    /// <summary>Posts queries to the API with the user's token; the company goes in the X-Company-Id header.</summary>
    public class GraphqlClientApi
    {
        private readonly Uri endpoint;
        private readonly string token;
        private readonly Guid companyId;

        public GraphqlClientApi(Uri apiUri, string token, Guid companyId)
        {
            endpoint = new Uri(apiUri, "graphql");
            this.token = token;
            this.companyId = companyId;
        }

        public async Task<GraphQlResponse<Query>> Query(QueryQueryBuilder query)
        {
            using (var client = new HttpClient())
            using (var request = new HttpRequestMessage(HttpMethod.Post, endpoint))
            {
                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
                request.Headers.Add("X-Company-Id", companyId.ToString());
                var body = new JObject { ["query"] = "query " + query.Build() };
                request.Content = new StringContent(body.ToString(Formatting.None), Encoding.UTF8, "application/json");
                using (var response = await client.SendAsync(request).ConfigureAwait(false))
                {
                    var text = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                    return JsonConvert.DeserializeObject<GraphQlResponse<Query>>(text);
                }
            }
        }
    }
}
