using System.Collections;

namespace WELTERIX.Common.Util.EFSystem
{
	/// <summary>
	/// 서비스를 등록시키는 Registry를 구현하는 클래스
	/// </summary>
	public class Registry
	{
		private static Registry _instance;
		private Hashtable regTable;

        /// <summary>
        /// 등록된 객체를 얻는다.
        /// </summary>
        /// <param name="Key">등록된 키</param>
        /// <returns>등록된 객체</returns>
		public static object GetRegistryObject(string Key)
		{
			Registry i_instance = Instance();
			// Hashtable returns null for a key that was never registered.
			return i_instance.regTable[Key];
		}

        /// <summary>
        /// 키와 객체를 등록시킨다.
        /// </summary>
        /// <param name="Key">등록시킬 키</param>
        /// <param name="Obj">등록시킬 객체</param>
		public static void Register(string Key, object Obj)
		{
			Registry i_instance = Instance();
			// Registering an existing key replaces its object.
			i_instance.regTable[Key] = Obj;
		}

		protected Registry()
		{
			regTable = new Hashtable();
		}

		/// <summary>
		/// Created on first use; every caller shares this one table.
		/// </summary>
		private static Registry Instance()
		{
			if( _instance == null )
			{
				_instance = new Registry();
			}

			return _instance;
		}
	
		~Registry()
		{
		}
	}
}
