/*
 * Reads JSON text into a tree of JsonItem values held in JsonList containers, writes such a tree
 * back out, and wraps DataContractJsonSerializer for typed objects. ParseJsonSub scans the text
 * one character at a time and calls itself at every opening bracket; the position is shared by
 * reference so the caller resumes after the nested container. Text outside quotes keeps its raw
 * form, such as true, null or 12, with the Numeric kind, and quoted text gets the String kind.
 * Serialize and WriteJsonSub walk the tree the other way, while JsonUtility and
 * JsonSerializableList form a separate path for typed classes.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Runtime.Serialization.Json;

namespace Common
{
    /// <summary>
    /// One parsed value: Name is empty for array elements, and Value holds a string for scalars or
    /// a JsonList for nested containers, as Type tells.
    /// </summary>
    public class JsonItem
    {
        public string Name = "";
        public Object Value = "";
        public JsonItemType Type = JsonItemType.Null;

        /// <summary>
        /// 添字付のオブジェクトを取得します。
        /// </summary>
        /// <param name="index">取得したい要素の添字</param>
        /// <returns></returns>
        public JsonItem this[string index]
        {
            get
            {
                // Works only when Value is a JsonList; the child is found through that list's name
                // index, so a missing name throws KeyNotFoundException.
                var n = ((JsonList)this.Value)[index].Value;

                // The child's own Type and Name are not carried over: a nested list comes back as
                // Object even when it was an array, and anything else as String, so a numeric
                // value such as 12 reads as a String item.
                if(n.GetType()==typeof(JsonList))
                    return new JsonItem() { Type=JsonItemType.Object,Value=n };
                return new JsonItem() { Value=n,Type=JsonItemType.String};
            }
        }

    }

    /// <summary>
    /// A list that also maps each named item to its position, so object members can be found by
    /// name without a scan.
    /// </summary>
    public class JsonList : List<JsonItem>
    {
        /// <summary>
        /// Keys are trimmed names and values are indexes into this list; only Add fills the map,
        /// and List methods such as Insert or Remove do not change it.
        /// </summary>
        Dictionary<string, int> _objectIndex = new Dictionary<string, int>();
        /// <summary>
        /// Hides List.Add with new, so only calls made through a JsonList reference reach the map.
        /// A second item with the same trimmed name makes Dictionary.Add throw ArgumentException
        /// after the item was already appended to the list.
        /// </summary>
        public new void Add(JsonItem value)
        {
            base.Add(value);
            if (value.Name != "")
                _objectIndex.Add(value.Name.Trim(), this.Count - 1);
        }
        public bool ContainsKey(string index)
        {
            return _objectIndex.ContainsKey(index);
        }
        /// <summary>
        /// 添字付のオブジェクトを取得します。
        /// </summary>
        /// <param name="index">取得したい要素の添字</param>
        /// <returns></returns>
        public new JsonItem this[string index]
        {
            get
            {
                // An unknown name throws KeyNotFoundException, so ContainsKey is the check to use
                // first. Keys are stored trimmed, so a name passed with surrounding spaces is not
                // found.
                int i = _objectIndex[index];
                return base[i];
            }
        }

        public override string ToString()
        {
            return Json.Serialize(this);
        }
    }

    /// <summary>
    /// JSON操作を便利にする関数がまとめてある。
    /// </summary>
    public class Json
    {
        /// <summary>
        /// Scans in order and returns the first item whose Name equals index exactly, untrimmed, or
        /// null when none does; unlike the indexer it does not throw on a missing name.
        /// </summary>
        public static JsonItem GetObjectItem(JsonList jil, string index)
        {
            foreach (var z in jil)
            {
                if (z.Name == index)
                    return z;
            }
            return null;
        }

        /// <summary>
        /// ツイッタークライアント用共通メソッド
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static JsonList ParseTwitterJsonFile(string fileName)
        {
            // FileMode.Open throws when the file does not exist; the stream is closed once parsing
            // returns or throws.
            using (FileStream fs = new FileStream(fileName, FileMode.Open))
                return ParseTwitterJson(fs);
        }

        /// <summary>
        /// ツイッタークライアント用共通メソッド type JsonList
        /// </summary>
        /// <param name="json"></param>
        /// <returns></returns>
        public static JsonList ParseTwitterJson(string json)
        {
            return parseTwitterJson(json);
        }

        /// <summary>
        /// ツイッタークライアント用共通メソッド
        /// </summary>
        /// <param name="json"></param>
        /// <returns></returns>
        public static JsonList ParseTwitterJson(Stream data)
        {
            // The buffer is sized from Length, so the stream must support seeking, and the bytes
            // are decoded as UTF-8.
            byte[] buf = new byte[data.Length];
            data.Read(buf, 0, buf.Length);
            string s = Encoding.GetEncoding("UTF-8").GetString(buf);
            return parseTwitterJson(s);
        }

        /// <summary>
        /// ツイッタークライアント用共通メソッド JsonListクラスへ変換を行う
        /// </summary>
        /// <param name="data">JSON形式のデータを格納した文字列</param>
        /// <returns>変換したクラスを返す</returns>
        private static JsonList parseTwitterJson(string data)
        {
            // The final append below skips a container in which nothing was read, so "{}" and "[]"
            // need no parse.
            if (data == "{}" || data == "[]") return new JsonList();
            // The first character is taken as the opening bracket of the top-level container, and
            // the list built for it is returned whatever its kind.
            int pos = 0;
            var ji = ParseJsonSub(data, ref pos);
            return (JsonList)ji.Value;
        }
        /// <summary>
        /// parseTwitterJson関数の再帰用のコードを提供する private
        /// </summary>
        /// <param name="data">JSON形式のデータを格納した文字列</param>
        /// <param name="pos">検索位置</param>
        /// <returns></returns>
        private static JsonItem ParseJsonSub(string data, ref int pos)
        {
            //再帰で使うハッシュオブジェクトとJSON終端用の文字列
            string type = "";
            // type holds the closing bracket that ends this call; the character at pos is skipped
            // below whatever it is.
            switch (data.Substring(pos, 1))
            {
                case "[":
                    type = "]";
                    break;
                case "{":
                    type = "}";
                    break;
            }

            pos += 1;
            string tmp = "";
            // stringloop is set between quotes and escapeloop right after a backslash; loop marks
            // that the closing bracket was found.
            bool stringloop = false;
            bool escapeloop = false;
            bool loop = false;
            JsonItem buff = new JsonItem();
            JsonList jil = new JsonList();
            // data_str collects the current token, raw text or, after a recursion, the nested
            // JsonList; data_name holds the member name once a colon was seen. Numeric with an
            // empty data_str means nothing was read for the current element.
            object data_str = "";
            string data_name = "";
            JsonItemType data_type = JsonItemType.Numeric;
            while (pos < data.Length && !loop)
            {
                tmp = data.Substring(pos, 1);
                if (!stringloop && !escapeloop)
                {
                    // The closing bracket stops the scan with pos still on it, so a caller that
                    // recursed steps past it with its own pos += 1.
                    if (tmp == type)
                    {
                        loop = true;
                        break;
                    }

                    switch (tmp)
                    {
                        case ":":
                            // Everything outside quotes but whitespace accumulates in data_str.
                            data_name = Regex.Unescape((string)data_str);
                            // The kind is reset because the quotes of the name had set it to
                            // String.
                            data_type = JsonItemType.Numeric;
                            data_str = "";
                            break;
                        case ",":
                            // Only strings are unescaped; a string whose escapes Regex.Unescape
                            // rejects is kept as read instead of ending the parse.
                            if (data_type == JsonItemType.String)
                            {
                                try
                                {
                                    // Escapes are kept as read and decoded here as for the last
                                    // element, so \n becomes a newline and \/ becomes /.
                                    data_str = Regex.Unescape((string)data_str);
                                    buff.Value = data_str;
                                }
                                catch
                                {
                                    buff.Value = data_str;
                                }
                            }
                            else
                            {
                                buff.Value = data_str;
                            }
                            // data_name is not cleared, so in an object each element takes the
                            // latest name read, and in an array it stays empty.
                            buff.Name = data_name;
                            buff.Type = data_type;
                            jil.Add(buff);
                            buff = new JsonItem();
                            data_str = "";
                            // Each element has its own kind, as after a name.
                            data_type = JsonItemType.Numeric;
                            break;
                        case "{":
                            //再帰
                            data_str = ParseJsonSub(data, ref pos).Value;
                            data_type = JsonItemType.Object;
                            break;
                        case "[":
                            //再帰
                            data_str = ParseJsonSub(data, ref pos).Value;
                            data_type = JsonItemType.Array;
                            break;
                        case "\"": //文字結合開始
                            data_type = JsonItemType.String;
                            stringloop = true;
                            break;
                        // A backslash outside quotes is also kept together with the next
                        // character, through the escape branch below.
                        case "\\":
                            escapeloop = true;
                            break;
                        default:
                            // Whitespace between tokens is no part of a value.
                            if (!char.IsWhiteSpace(tmp, 0))
                                data_str += tmp;
                            break;
                    }
                }
                else if (escapeloop)//エスケープ中
                {
                    // Every escape keeps its backslash, so that Regex.Unescape decodes each one
                    // once, an escaped backslash included.
                    data_str += "\\" + tmp;
                    escapeloop = false;
                }
                else
                {
                    if (tmp == "\\")//エスケープ
                    {
                        escapeloop = true;
                    }
                    else if (tmp == "\"") //文字結合そしゅーりょー
                    {
                        stringloop = false;
                    }
                    else
                    {
                        data_str += tmp;
                    }
                }
                pos += 1;
            }
            //最後の要素を回収。空のコンテナには要素がない。
            if (data_type != JsonItemType.Numeric || (string)data_str != "")
            {
                if (data_type == JsonItemType.String)
                {
                    // Unlike the comma case, an escape that Regex.Unescape rejects in the last
                    // element is not caught and ends the parse with an exception.
                    data_str = Regex.Unescape((string)data_str);
                    buff.Value = data_str;
                }
                else
                {
                    buff.Value = data_str;
                }
                buff.Name = data_name;
                buff.Type = data_type;
                jil.Add(buff);
            }

            //ハッシュか配列かを判断して返す

            JsonItem ji = new JsonItem();
            // The kind follows the opening bracket this call skipped; an opener that was neither
            // bracket yields String with a list as Value.
            ji.Value = jil;
            if (type == "}")
                ji.Type = JsonItemType.Object;
            else if (type == "]")
                ji.Type = JsonItemType.Array;
            else
                ji.Type = JsonItemType.String;

            return ji;
        }

        /// <summary>
        /// JSON形式のデータへ変換する
        /// </summary>
        /// <param name="data"></param>
        public static string Serialize(JsonList data)
        {
            bool first = true;

            StringWriter sw = new StringWriter();
            string reval = "";
            // The bracket kind is chosen from the first item alone, a name making it an object; an
            // empty list writes no brackets and returns an empty string.
            if (data.Count > 0)
            {
                if (data[0].Name != "")
                {
                    sw.Write("{");
                    reval = "}";
                }
                else
                {
                    sw.Write("[");
                    reval = "]";
                }
            }

            // Example: an item named a with String value x and one named n with Numeric value 12
            // give {"a":"x","n":12}.
            foreach (var item in data)
            {
                if (!first) sw.Write(",");
                else first = false;
                // Containers get their name prefix here and their brackets from WriteJsonSub,
                // which takes them from the item's Type.
                if (item.Type == JsonItemType.Object)
                {
                    if (item.Name != "")
                        sw.Write("\"" + escapeString(item.Name) + "\":");

                    WriteJsonSub(ref sw, item);
                }
                else if (item.Type == JsonItemType.Array)
                {
                    if (item.Name != "")
                        sw.Write("\"" + escapeString(item.Name) + "\":");
                    WriteJsonSub(ref sw, item);
                }
                else
                {
                    WriteJsonScalar(sw, item);
                }
            }
            if (data.Count > 0) sw.Write(reval);

            string ret = sw.ToString();
            sw.Close();
            return ret;
        }

        public static void WriteJson(string fileName, JsonList data)
        {
            // StreamWriter overwrites the file and writes UTF-8; it is closed even when Serialize throws.
            using (StreamWriter sw = new StreamWriter(fileName))
                sw.Write(Serialize(data));
        }


        /// <summary>
        /// Writes one container and recurses into nested ones, mirroring the loop in Serialize.
        /// Value must be a JsonList, otherwise the foreach over the null from the as cast throws
        /// NullReferenceException.
        /// </summary>
        private static void WriteJsonSub(ref StringWriter sw, JsonItem target)
        {
            // A Type other than Array or Object writes no brackets, only the children.
            if (target.Type == JsonItemType.Array)
                sw.Write("[");
            else if (target.Type == JsonItemType.Object)
                sw.Write("{");
            bool isfirst = true;
            foreach (var item in target.Value as JsonList)
            {
                if (!isfirst) sw.Write(",");
                else isfirst = false;
                if (item.Type == JsonItemType.Object)
                {
                    if (item.Name != "")
                        sw.Write("\"" + escapeString(item.Name) + "\":");

                    WriteJsonSub(ref sw, item);
                }
                else if (item.Type == JsonItemType.Array)
                {
                    if (item.Name != "")
                        sw.Write("\"" + escapeString(item.Name) + "\":");

                    WriteJsonSub(ref sw, item);
                }
                else
                {
                    WriteJsonScalar(sw, item);
                }
            }
            if (target.Type == JsonItemType.Array)
                sw.Write("]");
            else if (target.Type == JsonItemType.Object)
                sw.Write("}");
        }

        /// <summary>
        /// Only items of an object have a name, and only strings are quoted.
        /// </summary>
        private static void WriteJsonScalar(StringWriter sw, JsonItem item)
        {
            // A Value that is not a string, such as a JsonList under a scalar Type, becomes null
            // through the as cast and is written as an empty string.
            if (item.Name != "")
                sw.Write("\"" + escapeString(item.Name) + "\":");
            if (item.Type == JsonItemType.String)
                sw.Write("\"" + escapeString(item.Value as string) + "\"");
            else
                sw.Write(escapeString(item.Value as string));
        }


        /// <summary>
        /// JSON文字列とする際に、特殊文字列をエスケープする
        /// </summary>
        /// <param name="value">変換する文字列</param>
        /// <returns></returns>
        private static string escapeString(string value)
        {
            string str = "";
            if (value != null)
            {
                // The backslash comes first, so the escapes added below are not escaped again.
                str = value.Replace("\\", "\\\\");
                str = str.Replace("\"", "\\\"");
                str = str.Replace("/", "\\/");
                str = str.Replace("<", "\\u003C");
                str = str.Replace(">", "\\u003E");
                str = Regex.Replace(str, @"[\u0000-\u001F]", m => "\\u" + ((int)m.Value[0]).ToString("X4"));
                return str;
            }
            return "";
        }
    }

    /// <summary>
    /// A list that saves and loads itself through JsonUtility, so T must be a type
    /// DataContractJsonSerializer can handle.
    /// </summary>
    public class JsonSerializableList<T> : List<T>
    {
        public static JsonSerializableList<T> DeserializeJson(string json)
        {
            return JsonUtility.JsonDeserialize<JsonSerializableList<T>>(json);
        }

        public string JsonSerialize()
        {
            return JsonUtility.JsonSerialize<JsonSerializableList<T>>(this);
        }

        public static JsonSerializableList<T> ReadJsonFile(string fileName)
        {
            return JsonUtility.JsonFileRead<JsonSerializableList<T>>(fileName);
        }

        public void WriteJsonFile(string fileName)
        {
            JsonUtility.JsonFileWrite<JsonSerializableList<T>>(this, fileName);
        }


    }




    //------------------------------------------------------------------------
    // 追加分
    //------------------------------------------------------------------------

    public class JsonUtility
    {
        /// <summary>
        /// JSONへSerializeした結果を取得します
        /// </summary>
        public static string JsonSerialize<T>(T target)
        {
            // The serializer is built for the runtime type of target rather than T, so a derived
            // object is written with its own members.
            DataContractJsonSerializer serializer = new DataContractJsonSerializer(target.GetType());
            MemoryStream ms = new MemoryStream();
            serializer.WriteObject(ms, target);
            // The serializer wrote UTF-8 bytes, which are decoded here into the returned string.
            string retString = Encoding.UTF8.GetString(ms.ToArray());
            ms.Close();
            ms.Dispose();
            return retString;
        }

        /// <summary>
        /// JSONからDeserializeした結果を取得します
        /// </summary>
        public static T JsonDeserialize<T>(string s)
        {
            //文字列置き換え
            string repStr = s.Replace("\r", "").Replace("\n", "");
            // Raw CR and LF were removed everywhere, inside string values too. Where a character
            // other than a backslash is followed by backslash, quote, comma, quote, that one
            // backslash becomes four, so the quote closes the string: a\","b becomes a\\\\","b,
            // read as a value ending in two backslashes.
            repStr = Regex.Replace(repStr, @"([^\\])\\"",""", "$1\\\\\\\\\",\"");

            // Reading uses the static type T, while JsonSerialize uses the runtime type of its
            // argument.
            DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(T));

            //シリアライズ
            byte[] buf = Encoding.UTF8.GetBytes(repStr);
            MemoryStream ms = new MemoryStream(buf);
            // ReadObject throws SerializationException when the text is not valid JSON for T.
            T ret = (T)serializer.ReadObject(ms);
            ms.Close();
            ms.Dispose();
            return ret;
        }


        /// <summary>
        /// JSONオブジェクトをファイルへ出力します。
        /// </summary>
        public static void JsonFileWrite<T>(T data, string fileName)
        {
            string json = JsonSerialize<T>(data);
            // StreamWriter overwrites the file and writes UTF-8.
            StreamWriter sr = new StreamWriter(fileName);
            sr.Write(json);
            sr.Flush();
            sr.Close();
            sr.Dispose();
        }

        /// <summary>
        /// JSONファイルを読み出してデシリアライズします
        /// </summary>
        public static T JsonFileRead<T>(string fileName)
        {
            // The file is read as UTF-8, and StreamReader skips a byte order mark if one is
            // present.
            StreamReader sr = new StreamReader(fileName, Encoding.UTF8);
            string json = sr.ReadToEnd();
            sr.Close();
            sr.Dispose();

            return JsonDeserialize<T>(json);
        }


    }





}
