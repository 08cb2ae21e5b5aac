/*
 * Maps a JSON array whose elements each hold a results list; each result item carries annotations,
 * a float score, a kind string and a Status as its value.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;


namespace ZendeZa {
	[DataContract()]
	public class RelatedReslutItem {
		[DataMember()]
		public Annotations annotations;

		[DataMember()]
		public float score;

		[DataMember()]
		public string kind;

		[DataMember()]
		public Status value;
	}

	[DataContract()]
	public class RelatedResultRootItem {

		[DataMember()]
		public List<RelatedReslutItem> results;
	}

	/// <summary>
	/// The whole JSON text is read in one call to the shared deserializer, which returns the outer
	/// list.
	/// </summary>
	public class RelatedResult : List<RelatedResultRootItem> {
		/// <summary>
		/// JSON読み込み
		/// </summary>
		/// <param name="json"></param>
		/// <returns></returns>
		public static RelatedResult ParseRelatedResultJson(string json) {
			return Common.JsonUtility.JsonDeserialize<RelatedResult>(json);
		}
	}
}
