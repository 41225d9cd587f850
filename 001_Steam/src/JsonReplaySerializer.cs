using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using Quantum;

/// <summary>
/// Replays (ReplayFile) as JSON: the public fields of each object, with the type of a value that
/// differs from its field's type (the commands in the input history).
/// </summary>
public class JsonReplaySerializer : IReplaySerializer
{
    static readonly JsonSerializer Json = JsonSerializer.Create(new JsonSerializerSettings
    {
        ContractResolver = new FieldResolver(),
        TypeNameHandling = TypeNameHandling.Auto,
    });

    public T LoadFrom<T>(string text) => Read<T>(new StringReader(text));
    public T LoadFrom<T>(byte[] buffer) => LoadFrom<T>(new MemoryStream(buffer));
    public T LoadFrom<T>(Stream stream) => Read<T>(new StreamReader(stream));

    static T Read<T>(TextReader text)
    {
        using (var reader = new JsonTextReader(text) { CloseInput = false }) return Json.Deserialize<T>(reader);
    }

    public void SaveTo(object obj, Stream stream)
    {
        using (var writer = new StreamWriter(stream, new UTF8Encoding(false), 4096, true)) Json.Serialize(writer, obj);
    }

    class FieldResolver : DefaultContractResolver
    {
        protected override List<MemberInfo> GetSerializableMembers(Type type) =>
            type.GetFields(BindingFlags.Instance | BindingFlags.Public).Cast<MemberInfo>().ToList();
    }
}
