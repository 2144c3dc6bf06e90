/*
 * Serializes a command by storing it as a class under "data", next to the full type name of its
 * body under "clazz". It rebuilds a command by resolving that name in the Assembly-CSharp assembly
 * and filling a new instance from the body's JSON through reflection. DeserializeType walks every
 * instance field, recurses into nested SerializableSFSType fields and lists, widens int-sized
 * numbers for long targets, and converts other values with JsonData's explicit cast operators.
 */
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using System.Reflection;
using SFSLitJson;
using Sfs2X.Entities.Data;
using Sfs2X.Protocol.Serialization;
using com.telrania.dice.legends.model.dto;

namespace com.telrania.dice.legends.service.network.impl
{
	public class StringSerializer : SmartFoxSerializer
	{
		private const string ClassNameField = "clazz";

		#region ISfsSerializer<BaseCommand> implementation
		/// <summary>
		/// List element types whose items are converted one by one instead of being copied as raw
		/// JsonData.
		/// </summary>
		private static readonly HashSet<Type> NumericTypes = new HashSet<Type>
		{
			typeof(byte), typeof(int), typeof(uint), typeof(long), typeof(ulong), typeof(float), typeof(double), typeof(decimal)
		};
		public override ISFSObject Serialize(BaseCommand data)
		{
			var serializableSfsType = (object)data;

			var sfsObject = new SFSObject();
			sfsObject.PutClass(DataField, serializableSfsType);
			sfsObject.PutUtfString(ClassNameField, ((object) data.getBody()).GetType().FullName);
			return sfsObject;
		}

		public override BaseCommand Deserialize(ISFSObject data)
		{
			var body = data.GetSFSObject(DataField);
			var typeName = data.GetUtfString(ClassNameField);
			// Only types in Assembly-CSharp resolve; any other name yields null and the exception
			// below.
			var objectType = Assembly.Load("Assembly-CSharp").GetType(typeName);

			if (objectType == null || !typeof(SerializableSFSType).IsAssignableFrom(objectType))
			{
				throw new NullReferenceException("unknown type: " + typeName);
			}
			var json = body.GetSFSObject("body").ToJson();
			var uuid = body.GetUtfString("uuid");
			// An empty or missing uuid is stored as null.
			return new BaseCommand(body.GetInt("version"), body.GetInt("serviceType"),
				(SerializableSFSType) DeserializeType (JsonMapper.ToObject(json), objectType),
				string.IsNullOrEmpty(uuid) ? null: uuid);
		}


		public object DeserializeType (JsonData rawData, Type objectType)
		{
			// Needs a parameterless constructor; fields absent from the JSON keep the values that
			// constructor gives them.
			var result = Activator.CreateInstance (objectType);
			var objectFields = objectType.GetFields (
				BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			foreach (FieldInfo field in objectFields) {

				JsonData value;
				try
				{
					// A field whose lookup throws is logged and skipped, so one bad key does not
					// abort the whole object.
					value = rawData[field.Name];
				}
				catch (Exception e)
				{
					UnityEngine.Debug.Log("Parsing error " + e);
					continue;
				}

				if (value == null)
					continue;

				if (typeof (SerializableSFSType).IsAssignableFrom (field.FieldType)) {

					field.SetValue (result, DeserializeType (value, field.FieldType));
					continue;
				}


				if (field.FieldType == typeof (long)) {
					// A JSON number that fits in an int arrives as int and is widened; for
					// example, 42 takes the IsInt branch and becomes 42L.
					field.SetValue (result, value.IsInt ? Convert.ToInt64 ((int) value) : (long) value);
				} else if (field.FieldType == typeof(ArrayList)) {

					// The element type comes from a same-named public property, matched ignoring
					// case, whose type is generic. For example, field items with property Items of
					// type List<Foo> gives Foo, so every ArrayList field needs such a property.
					Type elementType = objectType.GetProperty (field.Name,
						BindingFlags.IgnoreCase | BindingFlags.Public | BindingFlags.Instance).PropertyType.GetGenericArguments ()[0];

					if (typeof (SerializableSFSType).IsAssignableFrom (elementType)) {

						ArrayList objects = new ArrayList (value.Count);

						foreach (var subValue in ((IEnumerable) value).Cast<JsonData>()) {
							objects.Add (DeserializeType (subValue, elementType));
						}
						field.SetValue (result, objects);

					} else if (NumericTypes.Contains(elementType)) {
						ArrayList objects = new ArrayList (value.Count);
						foreach (var subValue in ((IEnumerable) value).Cast<JsonData>()) {
							if (elementType == typeof (long))
								objects.Add (subValue.IsInt ? Convert.ToInt64 ((int)subValue) : (long)subValue);
							else {
								MethodInfo explicitConverter = GetCastOperator (elementType);
								objects.Add (explicitConverter.Invoke (null, new object[] { subValue }));
							}
						}
						field.SetValue (result, objects);

					} else {
						// Any other element type keeps the raw JsonData items.
						field.SetValue (result, new ArrayList ((ICollection) value));
					}
				} else {
					// Uses the JsonData explicit operator that returns the field type; First
					// throws InvalidOperationException when no operator matches.
					MethodInfo explicitConverter = GetCastOperator(field.FieldType);
					field.SetValue (result, explicitConverter.Invoke(null, new object[] { value }));
				}
			}
			return result;
		}
		private static MethodInfo GetCastOperator(Type targetType)
		{
			return typeof(JsonData).GetMethods (BindingFlags.Static | BindingFlags.Public)
				.First (mi =>
					mi.Name == "op_Explicit" && mi.ReturnType == targetType
				);
		}
		#endregion
	}
}
