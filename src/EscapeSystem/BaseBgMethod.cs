/*
 * Routes touch handlers of a background view to callbacks stored by string tag. SetEvent must run
 * for a tag before ExecutionEvent fires it. If no callback is stored, the call only logs the tag.
 */
using UnityEngine;
using System.Collections.Generic;

public delegate void MethodEvent ();

namespace EscapeSystem
{
	public class BaseBgMethod : MonoBehaviour {
		
		protected BaseGameManager manager;

		[SerializeField, HideInInspector]
		List<Options> eventtags = new List<Options>();
		
		#region プロパティ値
		public List<Options> GetEventTags
		{
			get
			{
				return eventtags;
			}
		}
		
		#endregion
		
		
		/// <summary>
		/// This table is static, so every instance and subclass shares it: a tag stored through one
		/// view can be fired through any other.
		/// </summary>
		protected static Dictionary<string,MethodEvent> events = new Dictionary<string, MethodEvent>();
		
		#region プロセス
		
		//初期化
		public void Init( BaseGameManager _manager )
		{
			manager = _manager;
		}
		
		//イベントデータの格納
		public void SetEvent(string eventtag,MethodEvent methodevent)
		{
			// Either branch leaves one callback per tag, and the latest SetEvent for a tag
			// replaces the earlier one, whichever instance made it.
			if(!events.ContainsKey(eventtag))
			{
				
				events.Add(eventtag,methodevent);
			}else{
				
				events[eventtag] = methodevent;
			}
		}
		
		//イベントの実行
		public void ExecutionEvent(string eventtag)
		{
			if(events.ContainsKey(eventtag))
			{
				events[eventtag]();
			}else
			{
				UnityEngine.Debug.Log(eventtag + "------>イベントがないよ！！！");
			}
		}
		
		#endregion
		
		[System.Serializable]
		public class Options
		{
			public string tag;
			public bool isdelete;
			
			public Options(string _tag)
			{
				tag = _tag;
			}
		}
	}
}
