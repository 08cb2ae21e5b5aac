using System;
using System.Globalization;
using System.Runtime.Serialization;

namespace ZendeZa {
	/// <summary>
	/// ツイート
	/// 並べ替えでは新しいもの(IDが大きいもの)が先
	/// </summary>
	[DataContract()]
	public class Status : IComparable<Status> {
		/// <summary>
		/// 行の種類
		/// </summary>
		public enum StatusType {
			/// <summary>
			/// 通常のツイート
			/// </summary>
			Normal,
			/// <summary>
			/// 次頁読み込み行
			/// </summary>
			ReadNext
		}

		/// <summary>
		/// サービスの日時形式 "Wed Aug 27 13:08:45 +0000 2008"
		/// </summary>
		private const string DATE_FORMAT = "ddd MMM dd HH:mm:ss zzz yyyy";

		[DataMember( Name = "id" )]
		public ulong Id;

		/// <summary>
		/// 投稿日時(UTC)
		/// </summary>
		public DateTime Created_at;

		[DataMember( Name = "created_at" )]
		private string created_at {
			get { return Created_at.ToUniversalTime().ToString( "ddd MMM dd HH:mm:ss +0000 yyyy" , CultureInfo.InvariantCulture ); }
			set { Created_at = DateTime.ParseExact( value , DATE_FORMAT , CultureInfo.InvariantCulture , DateTimeStyles.AdjustToUniversal ); }
		}

		[DataMember( Name = "user" )]
		public User User;

		[DataMember( Name = "retweeted_status" )]
		public Status Retweeted_status;

		public StatusType Type = StatusType.Normal;

		/// <summary>
		/// 次頁読み込み行が持つ次頁のクエリ
		/// </summary>
		public string ReadNextData;

		public int CompareTo( Status other ) {
			return other.Id.CompareTo( Id );
		}
	}
}
