/*
 * Holds one page of search results, its statuses and its search metadata. ParseSearchResultJson
 * builds a page from JSON. RefreshResult then merges a later page into this one: it copies that
 * page's metadata and passes its statuses to StatusList.AddRange, which returns only the statuses
 * newly added.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;


namespace ZendeZa {
	/// <summary>
	/// 検索結果
	/// </summary>
	[DataContract()]
	public class SearchResult {
		/// <summary>
		/// ツイート
		/// webの順列とは違い新しい順(降順)
		/// </summary>
		[DataMember()]
		public StatusList statuses;

		/// <summary>
		/// メタデータ
		/// </summary>
		[DataMember()]
		public SearchMetaData search_metadata;

		/// <summary>
		/// JSON読み込み
		/// </summary>
		/// <param name="json"></param>
		/// <returns></returns>
		public static SearchResult ParseSearchResultJson(string json) {
			var r = Common.JsonUtility.JsonDeserialize<SearchResult>(json);

			foreach (var o in r.statuses) {
				// A status without a user gets a User named "null" in both name fields, so code
				// reading status.User does not meet a null.
				if (o.User == null) {
					o.User = new User();
					o.User.Name = "null";
					o.User.Screen_name = "null";
				}
			}
			return r;
		}

		/// <summary>
		/// 指定した新しいデータから一致する位置まで格納データを更新する
		/// </summary>
		/// <param name="newItem"></param>
		/// <returns>新規追加されたリスト</returns>
		public StatusList RefreshResult(SearchResult newItem) {
			if (search_metadata == null) {
				search_metadata = new SearchMetaData();
			}
			// Fields are copied into the existing metadata object rather than replacing it.
			search_metadata.max_id = newItem.search_metadata.max_id;
			search_metadata.since_id = newItem.search_metadata.since_id;
			search_metadata.refresh_url = newItem.search_metadata.refresh_url;
			search_metadata.next_results = newItem.search_metadata.next_results;
			search_metadata.resut_per_page = newItem.search_metadata.resut_per_page;
			search_metadata.page = newItem.search_metadata.page;
			search_metadata.completed_in = newItem.search_metadata.completed_in;
			search_metadata.query = newItem.search_metadata.query;

			if (statuses == null) {
				statuses = new StatusList();
			}

			//次頁リンク生成
			Status next = new Status();
			next.ReadNextData = newItem.search_metadata.next_results;

			// A ReadNext row is requested only when the new page has a next_results link. AddRange
			// drops it if any incoming status duplicates a held one, and leaves it out of the
			// returned list.
			return statuses.AddRange(newItem.statuses, newItem.search_metadata.next_results != null, next);
		}//RefreshResult

	}
}
