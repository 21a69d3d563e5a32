/*
 * Static helpers that link data-table models to the active drawing, with most calls getting the
 * active document and passing the work, by table name, to extension methods on it.
 * AttachTableToSelection turns a table into JSON bytes and stores them in an Xrecord under the
 * table's name in each selected entity's extension dictionary. TableJsonSerializer writes type
 * names into the JSON and leaves out any property named LowerBounds. Before reading, it checks
 * every stored type name against the model assembly and a short list of framework types.
 * ToDataTable builds a System.Data.DataTable from a table's fields and the records the document
 * returns for it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using Teigha.DatabaseServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using CYLAVIO.Enums;
using CYLAVIO.Models.DataModel;
using CYLAVIO.Extensions;

namespace Singletons
{
	internal partial class DrawingTableStore
	{
		/// <summary>Writes each data table of the drawing to the command line: its name, then its field names, parted by the separator.</summary>
		public static void PrintTable(string separator)
		{
			// Each table goes on its own line. For example, a table "Pipes" with fields "Id" and
			// "Dia" and separator "," prints "Pipes,Id,Dia", and a table with no fields prints
			// "Pipes,".
			Document activeDocument = Application.DocumentManager.MdiActiveDocument;
			foreach (SP_DataTable table in activeDocument.RetrieveTablesFromXRecord())
				activeDocument.Editor.WriteMessage("\n" + table.Name + separator + string.Join(separator, table.Fields.Select(f => f.Name)));
		}

		public static void AttachTableToSelection(SP_DataTable value, SelectionSet selection)
		{
			Document activeDocument = Application.DocumentManager.MdiActiveDocument;
			Teigha.DatabaseServices.Database database = activeDocument.Database;
			Editor editor = activeDocument.Editor;

			// All writes happen under the document lock in one transaction, so nothing is kept
			// unless Commit is reached.
			using (activeDocument.LockDocument())
			using (Transaction transaction = database.TransactionManager.StartTransaction())
			{
				// Each entity can store one datatable. First check if the entity already contains
				// a datatable under that name.
				// If it does, we are going to replace that datatable with this new one.
				// If it does not, we are going to create a new datatable record and store it under the given
				// name.
				byte[] buffer = TableJsonSerializer.SerializeTable(value);

				ObjectId[] object_ids = selection.GetObjectIds();
				int index;
				ObjectId obj_id;
				for (index = 0; index < object_ids.Length; ++index)
				{
					obj_id = object_ids[index];
					// Objects that are not entities fail the cast and are skipped.
					Entity entity = transaction.GetObject(obj_id, OpenMode.ForWrite) as Entity;

					if (entity == null) continue;

					ObjectId extension_dictionary_id = entity.ExtensionDictionary;
					if (extension_dictionary_id.IsNull)
					{
						entity.CreateExtensionDictionary();
					}

					// This reads entity.ExtensionDictionary again because the local id still holds
					// the null id when the dictionary was just created.
					DBDictionary df = transaction.GetObject(entity.ExtensionDictionary, OpenMode.ForWrite) as DBDictionary;

					// Create an Xrecord and store table data as a serialized string or binary
					Xrecord xRecord = new Xrecord();
					xRecord.Data = new ResultBuffer(new TypedValue((int)DxfCode.BinaryData, buffer));

					// SetAt replaces any entry already stored under the same key, so attaching a
					// table with the same name again overwrites it.
					ObjectId id_one = df.SetAt("" + value.Name, xRecord);
					// Registering the new Xrecord ties it to the transaction, so it is kept on
					// commit and dropped otherwise.
					transaction.AddNewlyCreatedDBObject(xRecord, true);
				}

				transaction.Commit();
			}
		}

		// Define a contract resolver that excludes "LowerBounds" property from serialization
		public class PersistableContractResolver : DefaultContractResolver
		{
			/// <summary>
			/// The filter is by name on every type the resolver handles. Any property called
			/// LowerBounds is never written, so it comes back with its default value after
			/// deserialization.
			/// </summary>
			protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization)
			{
				// Serialize all properties by default
				var properties = base.CreateProperties(type, memberSerialization);

				// Exclude "LowerBounds" property from serialization
				properties = properties.Where(p => p.PropertyName != "LowerBounds").ToList();

				return properties;
			}
		}

		// Define a custom JSON converter to handle fixed-type dictionaries
		public class DictionaryJsonConverter : JsonConverter
		{
			public override bool CanConvert(Type objectType)
			{
				// Only the exact type Dictionary<string, object> matches; subclasses and other
				// dictionary types do not.
				return objectType == typeof(Dictionary<string, object>);
			}

			public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
			{
				var result = new Dictionary<string, object>();

				// Only a JSON object can be read. An array or any other token, including a JSON
				// null, throws instead of returning an empty or null dictionary.
				if (reader.TokenType == JsonToken.StartObject)
				{
					// Read the top-level JSON object
					serializer.Populate(reader, result);
				}
				else if (reader.TokenType == JsonToken.StartArray)
				{
					throw new JsonSerializationException("Cannot deserialize an array to a fixed-type dictionary.");
				}
				else
				{
					throw new JsonSerializationException($"Unexpected token type: {reader.TokenType}");
				}

				return result;
			}

			public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
			{
				var dictionary = (Dictionary<string, object>)value;
				writer.WriteStartObject();
				foreach (var kvp in dictionary)
				{
					writer.WritePropertyName(kvp.Key);
					// Values go through the same serializer, so nested values follow its settings.
					serializer.Serialize(writer, kvp.Value);
				}
				writer.WriteEndObject();
			}
		}

		public static void PushTableToDocument(SP_DataTable value)
		{
			Document activeDocument = Application.DocumentManager.MdiActiveDocument;
			Teigha.DatabaseServices.Database database = activeDocument.Database;
			Editor editor = activeDocument.Editor;

			// The table is stored at document level, not on any entity.
			activeDocument.StoreTableInXRecord(value);
		}

		public static SP_DataTable FindTable(string parseFrom, string tagKey)
		{
			Document activeDocument = Application.DocumentManager.MdiActiveDocument;
			Teigha.DatabaseServices.Database database = activeDocument.Database;
			Editor editor = activeDocument.Editor;

			return activeDocument.FindDataTable(parseFrom, tagKey);

		}

		public static bool TableExists (SP_DataTable value)
		{
			Document activeDocument = Application.DocumentManager.MdiActiveDocument;
			Teigha.DatabaseServices.Database database = activeDocument.Database;
			Editor editor = activeDocument.Editor;

			// Tables are matched by name only; the fields of the passed table are not compared.
			return activeDocument.RetrieveTableFromXRecord(value.Name) != null;
		}

		public static bool AddField(SP_DataTable value, string name, FieldDataType data_type, string default_value)
		{
			Document activeDocument = Application.DocumentManager.MdiActiveDocument;
			Teigha.DatabaseServices.Database database = activeDocument.Database;
			Editor editor = activeDocument.Editor;

			// Only the table's name is used; the document-level stored table is what changes.
			return activeDocument.AddFieldToTableInXRecord(value.Name, name, data_type, default_value);
		}
		public static bool FieldExists(SP_DataTable value, string name)
		{
			Document activeDocument = Application.DocumentManager.MdiActiveDocument;
			Teigha.DatabaseServices.Database database = activeDocument.Database;
			Editor editor = activeDocument.Editor;

			return activeDocument.DataTableFieldExists(value.Name, name);
		}
		public static bool ReorderFields(SP_DataTable value, SP_Field source, SP_Field target)
		{
			Document activeDocument = Application.DocumentManager.MdiActiveDocument;
			Teigha.DatabaseServices.Database database = activeDocument.Database;
			Editor editor = activeDocument.Editor;

			return activeDocument.ReorderDataTableFields(value.Name, source, target);
		}
		public static void ReleaseTables(List<SP_DataTable> values)
		{

		}
		
		public static System.Data.DataTable ToDataTable(SP_DataTable value)
		{
			System.Data.DataTable dt = new System.Data.DataTable(value.Name);

			// first add the columns from the datatable.
			Document doc = Application.DocumentManager.MdiActiveDocument;
			// The record id comes first as a string column. No field may be named "__oid__", and
			// field names must be unique, because the column collection rejects duplicate names.
			System.Data.DataColumn id_column = new System.Data.DataColumn("__oid__", typeof(string));
			dt.Columns.Add(id_column);

			foreach (SP_Field field in value.Fields)
			{
				System.Data.DataColumn column = new System.Data.DataColumn(field.Name, GetClrType(field.FieldType));
				column.Caption = field.Name;
				dt.Columns.Add(column);
			}

			// Rows come from the records the document finds for this table name, one row per
			// record.
			List<SP_Record> records = doc.GetEntitiesFromDataTable(value.Name);
			foreach (SP_Record record in records)
			{
				System.Data.DataRow row = dt.NewRow();
				row["__oid__"] = record.Id;

				foreach (SP_Field field in value.Fields)
				{
					// A null field value becomes DBNull.Value, which is how DataRow marks a
					// missing cell.
					row[field.Name] = record.GetField( field.Name ) ?? DBNull.Value;
				}

				dt.Rows.Add(row);
			}

			return dt;
		}

		/// <summary>
		/// This maps a field type to a column type. For example, Decimal maps to double rather than
		/// decimal, and any unlisted value falls back to string.
		/// </summary>
		public static Type GetClrType(FieldDataType t)
		{
			switch (t)
			{
				case FieldDataType.Integer:
					return typeof(int);
				case FieldDataType.Decimal:
					return typeof(double);
				case FieldDataType.Boolean:
					return typeof(bool);
				case FieldDataType.Text:
					return typeof(string);
				case FieldDataType.DateTime:
					return typeof(DateTime);
				default:
					return typeof(string);
			}
		}

		public static class TableJsonSerializer
		{
			/// <summary>
			/// One shared settings object is built once in the static constructor and used for all
			/// four methods.
			/// </summary>
			private static readonly JsonSerializerSettings settings;

			static TableJsonSerializer()
			{
				settings = new JsonSerializerSettings();
				settings.ContractResolver = new PersistableContractResolver();
				// TypeNameHandling.All writes a "$type" entry for objects and collections, and
				// reading uses it to pick concrete types. That is why stored JSON is checked
				// before it is read.
				settings.TypeNameHandling = TypeNameHandling.All;
			}


			// Serialize SP_DataTable
			public static byte[] SerializeTable(SP_DataTable datatable)
			{
				string json = JsonConvert.SerializeObject(datatable, settings);
				Console.WriteLine(json);
				// UTF-8 here matches the UTF-8 decoding in the two Deserialize methods.
				return System.Text.Encoding.UTF8.GetBytes(json);
			}
			// Deserialize SP_DataTable from stored bytes
			public static SP_DataTable DeserializeTable(byte[] buffer)
			{
				string json = System.Text.Encoding.UTF8.GetString(buffer);
				Console.WriteLine(json);
				// The check runs before DeserializeObject, so a type outside the permitted set
				// stops reading before any object is created.
				EnsurePermittedTypes(json);
				return JsonConvert.DeserializeObject<SP_DataTable>(json, settings);
			}

			public static byte[] SerializeRecord(SP_Record record)
			{
				string json = JsonConvert.SerializeObject(record, settings);
				Console.WriteLine(json);
				return System.Text.Encoding.UTF8.GetBytes(json);
			}
			// Deserialize SP_Record from stored bytes
			public static SP_Record DeserializeRecord(byte[] buffer)
			{
				string json = System.Text.Encoding.UTF8.GetString(buffer);
				Console.WriteLine(json);
				EnsurePermittedTypes(json);
				return JsonConvert.DeserializeObject<SP_Record>(json, settings);
			}

			// Checks every "$type" entry against the model types and plain framework value/collection types
			private static void EnsurePermittedTypes(string json)
			{
				using (JsonTextReader reader = new JsonTextReader(new System.IO.StringReader(json)))
				{
					while (reader.Read())
					{
						// Only property names equal to "$type" are checked. The next token is
						// taken as the type name, and a non-string value gives a null name, which
						// is rejected.
						if (reader.TokenType == JsonToken.PropertyName && (string)reader.Value == "$type")
						{
							reader.Read();
							string typeName = reader.Value as string;
							// Only assemblies that ResolveAssembly returns can be searched; any
							// other assembly yields a null type, and the type is rejected.
							Type type = typeName == null ? null : Type.GetType(typeName, ResolveAssembly,
								(assembly, name, ignoreCase) => assembly == null ? null : assembly.GetType(name, false, ignoreCase), false);
							if (type == null || !IsPermittedType(type))
								throw new JsonSerializationException($"Type '{typeName}' is not permitted in stored table data.");
						}
					}
				}
			}

			private static Assembly ResolveAssembly(AssemblyName name)
			{
				Assembly modelAssembly = typeof(SP_DataTable).Assembly;
				// Assemblies are matched by simple name only, so version and public key are
				// ignored.
				if (name.Name == modelAssembly.GetName().Name) return modelAssembly;
				if (name.Name == typeof(object).Assembly.GetName().Name) return typeof(object).Assembly;
				return null;
			}

			private static bool IsPermittedType(Type type)
			{
				// Arrays are judged by their element type, so int[] is permitted because int is
				// primitive.
				if (type.IsArray) return IsPermittedType(type.GetElementType());
				if (type.IsGenericType)
				{
					Type definition = type.GetGenericTypeDefinition();
					// A generic type passes only if its definition is from the model assembly or
					// is List<>, Dictionary<,> or Nullable<>, and every type argument passes too.
					// For example, Dictionary<string, int[]> passes, but HashSet<string> does not.
					if (definition.Assembly != typeof(SP_DataTable).Assembly
						&& definition != typeof(List<>) && definition != typeof(Dictionary<,>) && definition != typeof(Nullable<>))
						return false;
					return type.GetGenericArguments().All(IsPermittedType);
				}
				if (type.Assembly == typeof(SP_DataTable).Assembly) return true;
				// Outside the model assembly, only these framework value types, string and object
				// are allowed.
				return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal)
					|| type == typeof(DateTime) || type == typeof(DateTimeOffset) || type == typeof(TimeSpan)
					|| type == typeof(Guid) || type == typeof(object);
			}
		}
	}
}
