/*
 * Abstract base for data stores that keep loaded records in one Hashtable keyed by int or string
 * and offer typed lookups and enumeration over the values; subclasses supply the loading. datalist
 * holds per-asset load progress entries.
 */
using System.Collections;

namespace Data
{
	/// <summary>
	/// DataManager 기본 클래스.<br/>
	/// 데이터를 로드하고 관리한다.
	/// </summary>
	public abstract class DataManager : IEnumerable
	{
		public class LoadData
		{
			public string dataname ;
			/// <summary>
			/// 로드 완료 여부
			/// </summary>
			public bool isloaded ;
			/// <summary>
			/// 진행률
			/// </summary>
			public float progress ;
			
			/// <summary>
			/// Always starts at 0, whatever provalue is.
			/// </summary>
			public float pastprogress ;
			
			public LoadData( string name , bool load , float provalue = 0f )
			{
				this.dataname = name;
				this.isloaded = load;
				this.progress = provalue;
				this.pastprogress = 0f;
			}
		}

		public System.Collections.Generic.List<LoadData> datalist = new System.Collections.Generic.List<LoadData>();

		protected Hashtable _dataTable = new Hashtable();
		public abstract void LoadAssetBundle( string url , int Version = -1) ;

		/// <summary>
		/// 데이터 테이블에 데이터를 추가한다.
		/// </summary>
		public void AddData(int key, object value)
		{
			// Removing first makes AddData overwrite: Hashtable.Add throws on a duplicate key,
			// while Remove of an absent key does nothing.
			_dataTable.Remove(key);
			_dataTable.Add(key, value);
		}
		
		/// <summary>
		/// 데이터 테이블로부터 데이터를 얻는다.
		/// </summary>
		public object GetData(int key)
		{
			// Int and string keys are separate entries, so key 5 and "5" do not collide.
			if (_dataTable.Contains(key)) return _dataTable[key];
			return null;
		}
		
		/// <summary>
		/// 데이터 테이블에 데이터를 추가한다.
		/// </summary>
		public void AddData(string key, object value)
		{
			_dataTable.Remove(key);
			_dataTable.Add(key, value);
		}
		
		/// <summary>
		/// 데이터 테이블로부터 데이터를 얻는다.
		/// </summary>
		public object GetData(string key)
		{
			if (_dataTable.Contains(key)) return _dataTable[key];
			return null;
		}
		
		/// <summary>
		/// 데이터 테이블로부터 제네릭 타입으로 데이터를 얻는다.
		/// </summary>
		public T GetData<T>(int key) where T : class
		{
			// Returns null both when the key is missing and when the stored value is not a T.
			return GetData(key) as T;
		}
		
		/// <summary>
		/// 데이터 테이블로부터 제네릭 타입으로 데이터를 얻는다.
		/// </summary>
		public T GetData<T>(string key) where T : class
		{
			return GetData(key) as T;
		}
		
		/// <summary>
		/// 데이터 (테이블의 밸류 값) 열거자를 반환한다.
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			// Hashtable enumeration order is unspecified, not insertion order.
			return _dataTable.Values.GetEnumerator();
		}
	}
}
