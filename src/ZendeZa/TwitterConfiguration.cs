/*
 * Holds service configuration values, namely reserved characters per media, upload and photo
 * limits, shortened URL lengths and paths not taken as user names. ParseJson fills them from JSON
 * through the shared deserializer.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZendeZa {
	[DataContract()]
	public class TwitterConfiguration {

		[DataMember()]
		public int characters_reserved_per_media;

		[DataMember()]
		public int max_media_per_upload;

		[DataMember()]
		public List<string> non_username_paths;

		[DataMember()]
		public int photo_size_limit;

		[DataMember()]
		public int short_url_length_https;

		[DataMember()]
		public int short_url_length;

		/// <summary>
		/// JSON読み込み
		/// </summary>
		/// <param name="json"></param>
		/// <returns></returns>
		public static TwitterConfiguration ParseJson(string json) {
			return Common.JsonUtility.JsonDeserialize<TwitterConfiguration>(json);
		}
	}
}
