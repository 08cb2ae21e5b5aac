using System.Runtime.Serialization;

namespace ZendeZa {
	/// <summary>
	/// 検索結果のメタデータ
	/// </summary>
	[DataContract()]
	public class SearchMetaData {
		[DataMember()]
		public ulong max_id;

		[DataMember()]
		public ulong since_id;

		[DataMember()]
		public string refresh_url;

		/// <summary>
		/// 次頁のクエリ 次頁が無い場合はnull
		/// </summary>
		[DataMember()]
		public string next_results;

		/// <summary>
		/// 1頁あたりの件数
		/// </summary>
		[DataMember( Name = "count" )]
		public int resut_per_page;

		[DataMember()]
		public int page;

		[DataMember()]
		public double completed_in;

		[DataMember()]
		public string query;
	}
}
