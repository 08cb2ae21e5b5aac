using System.Runtime.Serialization;

namespace ZendeZa {
	/// <summary>
	/// 関連ツイートの注釈
	/// </summary>
	[DataContract()]
	public class Annotations {
		[DataMember()]
		public string ConversationRole;
	}
}
