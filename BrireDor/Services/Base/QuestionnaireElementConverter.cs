/*
 * Lets Newtonsoft.Json read QuestionnaireElement values: a single JSON object is built by
 * QuestionnaireElement.ParseFromJson, while a JSON array is deserialized into a list that replaces
 * the Items of an existing Questionnaire.
 */
using System;
using BrireDor.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace BrireDor.Services
{
    public class QuestionnaireElementConverter : JsonConverter
    {
        public QuestionnaireElementConverter() { }

        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(QuestionnaireElement);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // Load JObject from stream
            if(reader.TokenType == JsonToken.StartObject){
                return QuestionnaireElement.ParseFromJson(JObject.Load(reader));
            }

            // Any token other than a start-object is loaded as an array, and each element is
            // deserialized again through the same serializer.
            var list = JArray.Load(reader).ToObject<List<QuestionnaireElement>>(serializer);
            if (existingValue is Questionnaire questionnaire)
                questionnaire.Items = list;
            // When existingValue is not a Questionnaire, the parsed list is dropped and
            // existingValue, possibly null, is returned as is.
            return existingValue;

        }

        QuestionnaireElement JObjectToQuestionnaireElement(JObject jsonObject, JsonSerializer serializer)
        {
            return (QuestionnaireElement.ParseFromJson(jsonObject));
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            serializer.Serialize(writer, value);
        }
    }
}
