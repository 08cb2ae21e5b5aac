using System;
using System.Collections.Generic;

namespace ZendeZa {
	/// <summary>
	/// Status一覧
	/// 順序を常時反映
	/// </summary>
	public class StatusList : List<Status>, ICloneable {
		/// <summary>
		/// 排他制御用オブジェクト
		/// </summary>
		public object blockingObject = new object();

		/// <summary>
		/// ツイートデータリストのソートモード
		/// デフォルトは降順
		/// </summary>
		public enum StatusListSort {
			/// <summary>
			/// 昇順ソート 新しいものが後に入ってる
			/// </summary>
			Asc,
			/// <summary>
			/// 降順ソート 新しいものが先に入ってる
			/// </summary>
			Desc
		}

		/// <summary>
		/// 並べ替えモード
		/// </summary>
		private StatusListSort SortOrder = StatusListSort.Desc;

		public StatusList() {
		}

		/// <summary>
		/// ファイルから読み込む
		/// </summary>
		/// <param name="fileName"></param>
		public StatusList( string fileName ) {
			this.AddRange( Common.JsonUtility.JsonFileRead<StatusList>( fileName ) , false , null );
		}

		/// <summary>
		/// 最大IDを取得する
		/// </summary>
		/// <returns></returns>
		public ulong GetMaxID() {
			if( this.Count == 0 ) {
				return 0;
			}
			// Checks both ends because the sort order of the list decides where the newest post
			// sits.
			if( this[0].Id > this[this.Count-1].Id){
				return this[0].Id;
			}
			return this[this.Count-1].Id;
		}

		/// <summary>
		/// 指定した位置のIDを返す（範囲外の場合は末尾）
		/// </summary>
		/// <param name="orderIndex"></param>
		/// <returns></returns>
		public ulong GetID( int orderIndex ) {
			if( this.Count == 0 ) {
				return 0;
			}
			// An index past the end is clamped to the last element, so any large index returns the
			// oldest.
			int resultIndex = orderIndex;
			if( resultIndex > this.Count - 1 ) {
				resultIndex = this.Count - 1;
			}
			if( this.SortOrder == StatusListSort.Desc )
				return this[resultIndex].Id;
			else
				return this[this.Count - resultIndex].Id;
		}


		public new void Clear() {
			// Only these overrides take the lock; the inherited List members stay unsynchronized.
			lock( blockingObject ) {
				base.Clear();
			}
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="status"></param>
		public new void Add( Status status ) {
			lock( blockingObject ) {
				base.Add( status );
			}
		}

		//詰め替え用
		/// <summary>
		/// 
		/// </summary>
		/// <param name="status"></param>
		public new void AddRange( StatusList status ) {
			lock( blockingObject ) {
				base.AddRange( status );
			}
		}

		/// <summary>
		/// 次頁リンクの追加を含め、指定したリストで現在のリストを更新する
		/// </summary>
		/// <param name="newList"></param>
		/// <param name="AddNextRow"></param>
		/// <param name="nextRow"></param>
		/// <returns></returns>
		public StatusList AddRange( StatusList newList , bool AddNextRow , Status nextRow = null) {
			return AddRange( newList , AddNextRow , false , nextRow);
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="newList"></param>
		/// <param name="AddNextRow"></param>
		/// <param name="CutOutOlder"></param>
		/// <param name="nextRow"></param>
		/// <param name="isRetweetCheck"></param>
		/// <returns></returns>
		public StatusList AddRange( StatusList newList , bool AddNextRow , bool CutOutOlder , Status nextRow , bool isRetweetCheck = false) {
			StatusList result = new StatusList();
			ulong cutOutOlder = 0;
			lock( blockingObject ) {
				// Both lists are sorted first so the last element of this list is its oldest post
				// when CutOutOlder is set.
				base.Sort();
				newList.Sort();
				if( CutOutOlder && this.Count > 0 ) {
					cutOutOlder = this[this.Count - 1].Id;
				}
				foreach( Status status in newList ) {
					bool sameFlag = false;
					// With CutOutOlder, posts older than the current oldest are dropped; otherwise
					// the bound is zero and all pass.
					if( status.Id >= cutOutOlder ) {
						for( int i = 0 ; i < this.Count ; i++ ) {
							// A post matches on its own ID, on the post it reposts, or on sharing
							// the same reposted post.
							if(
								status.Id == this[i].Id ||
								( status.Retweeted_status != null && status.Retweeted_status.Id == this[i].Id ) ||
								( this[i].Retweeted_status != null && status.Retweeted_status != null && status.Retweeted_status.Id == this[i].Retweeted_status.Id )
								) {
								// With isRetweetCheck, a match counts only when the same user
								// posted both.
								if(
									!isRetweetCheck || status.User.Id == this[i].User.Id
									){
									sameFlag = true;
									// Any duplicate cancels the next page row, since the new page
									// has reached posts already held.
									AddNextRow = false;
									break;
								}
							}
						}
						if( !sameFlag ) {
							result.Add( status );
						}
					}
				}
				this.AddRange( result );
				//次頁リンクある場合の処理
				if( AddNextRow && result.Count > 0 ) {
					// Re-entering the same lock is allowed because Monitor locks are reentrant per
					// thread.
					lock( blockingObject ) {
						//微妙に古いツイートを拾ってしまうのでID-1

						ulong nextId = result[result.Count - 1].Id - 1;
						// The placeholder is one ID and one millisecond older than the oldest new
						// post, e.g. ID 1000 gives 999, so it sorts just below it.
						DateTime stampTime = result[result.Count - 1].Created_at.AddMilliseconds( -1 );
						// Sorted first, so that the older post held next to it is the one that follows.
						base.Sort();
						int addIndex = IndexOf( result[result.Count - 1] );
						if( addIndex < Count ) {
							// The row is added only at the end of the list or where a gap older
							// than the placeholder follows.
							if( addIndex + 1 == Count || base[addIndex + 1].Id < nextId ) {
								Status nextStatus;
								if( nextRow == null ) {
									nextStatus = new Status();
								} else {
									nextStatus = nextRow;
								}
								nextStatus.Id = nextId;
								nextStatus.Created_at = stampTime;
								nextStatus.Type = Status.StatusType.ReadNext;
								base.Add( nextStatus );
							}
						}
					}
				}
				// Re-sorting places the placeholder row in its slot by ID.
				base.Sort();
			}
			return result;
		}//AddRange

		/// <summary>
		/// リードネクストを追加
		/// </summary>
		public void AddLastReadNext() {
			//一番下にReadNext以外がある場合
			lock( blockingObject ) {
				if( Count > 0 && this[Count - 1].Type != Status.StatusType.ReadNext ) {
					// Skipped when the last row is already a placeholder, so repeated calls add
					// only one.
					ulong nextId = this[Count - 1].Id - 1;
					DateTime stampTime = this[Count - 1].Created_at.AddMilliseconds( -1 );
					Status nextStatus;
					nextStatus = new Status();
					nextStatus.Id = nextId;
					nextStatus.Created_at = stampTime;
					nextStatus.Type = Status.StatusType.ReadNext;
					base.Add( nextStatus );
				}
			}
		}

		/// <summary>
		/// 指定されたID要素（先頭から1項目目のみ）を削除
		/// </summary>
		/// <param name="id">ID</param>
		public void RemoveAtID( ulong id ) {
			List<Status> removeItem;
			lock( blockingObject ) {

				//削除用アイテムを取得
				removeItem = new List<Status>();
				foreach( var o in this ) {
					if( o.Id == id ) {
						removeItem.Add( o );
						// Only the first post with this ID is removed.
						break;
					}
				}

				//実削除処理
				foreach( var o in removeItem ) {
					this.Remove( o );
				}
				removeItem.Clear();
			}
		}

		/// <summary>
		/// JSON読み込み
		/// </summary>
		/// <param name="json"></param>
		/// <returns></returns>
		public static StatusList ParseStatusJson( string json ) {
			//replace
			json = json.Replace( "\r" , "" );
			json = json.Replace( "\n" , "" );

			StatusList result = Common.JsonUtility.JsonDeserialize<StatusList>( json );

			foreach( var o in result ) {
				if( o.User == null ) {
					o.User = new User();
				}
			}
			return result;
		}

		/// <summary>
		/// JSON書き込み
		/// </summary>
		/// <param name="fileName"></param>
		public void WriteStatusJson( string fileName ) {
			Common.JsonUtility.JsonFileWrite<StatusList>( this , fileName );
		}

		/// <summary>
		/// 最大件数を超えた分を削除する
		/// </summary>
		/// <param name="maxCount"></param>
		public void LogCutout( int maxCount ) {
			int cutCount;
			int remainCount;
			lock( blockingObject ) {
				// A negative count means the list is under the limit and nothing is cut.
				cutCount = Count - maxCount;
				if( cutCount < 0 ) {
					return;
				}
				remainCount = this.Count - cutCount;
				// Sorting first makes the removed tail the oldest posts.
				base.Sort();
				this.RemoveRange( remainCount , cutCount );
			}
		}

		/// <summary>
		/// 複製する
		/// </summary>
		/// <returns></returns>
		public object Clone() {
			// Shallow copy: the clone shares the elements but holds them in a list and lock of its
			// own, so adding to or removing from one leaves the other as it was.
			StatusList newObj = new StatusList();
			newObj.SortOrder = this.SortOrder;
			newObj.AddRange( this );
			return newObj;
		}

		/// <summary>
		/// IDで検索する
		/// </summary>
		/// <param name="id"></param>
		/// <returns></returns>
		public Status GetAtID( ulong id ) {
			foreach( Status status in this ) {
				if( status.Id == id ) {
					return status;
				}
			}
			return null;
		}


	}
}
