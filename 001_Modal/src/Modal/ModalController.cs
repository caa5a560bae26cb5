/*
 * Keeps a stack of open modal names in the first live instance and drives it from topics. Open
 * closes the current top modal by name but keeps its name on the stack, then instantiates
 * "Prefab/<name>" from Resources and names the instance after it. Close pops the top and reopens
 * the one beneath, or clears the stack and publishes "Modal.CloseEnd". On Android, the back key
 * closes all modals or, with none open, loads Menu.
 */
using System;
using System.Collections.Generic;
using Kuchen;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.SceneManagement;
using GalmeNo;


namespace Modal{
	public class ModalController : MonoBehaviour {
		private static GameObject self;
		private Stack<string> stack = new Stack<string> ();
		public static bool isRunning { get; private set; }
		public static bool isAlive { get { return (self != null); } }
		private bool isEscapeKeyEnable = true;



		private void Awake(){
			// The first instance subscribes and claims self; a later instance removes only its own
			// component and leaves its GameObject.
			if(self == null){
				//イベント登録
				this.Subscribe<string> ("Modal.Open", (string modalName)=>{Open(modalName);});
				this.Subscribe ("Modal.Close", Close);
				this.Subscribe ("Modal.CloseAll", CloseAll);

				isRunning = false;
				self = this.gameObject;

				SetSubscribeForAndroid();
			}else{
				//同名のオブジェクトが生成されていたら自らを破棄。
				Destroy(this);
			}
		}

		private void OnDestroy(){
			if(self == this.gameObject){
				isRunning = false;
				self = null;
			}
		}



		private void Open(string modalName){
			// Modal.Open is muted here so Open is not re-entered before the new modal is pushed
			// and named.
			this.Mute ("Modal.Open");
			isRunning = true;
			//「開いているモーダル画面」のスタックを操作＆表示中のモーダル画面を閉じるイベント発行
			string topModalName = stack.Count > 0 ? stack.Pop() : null;
			if(!string.IsNullOrEmpty(topModalName)){
				stack.Push(topModalName);
				this.Publish ("Modal.CloseByName", topModalName);
			}
			stack.Push(modalName);

			//インスタンスを生成して、モーダルの名前を設定する。
			string modalPath = string.Format ("Prefab/{0}", modalName);
			GameObject go = Instantiate(Resources.Load<GameObject> (modalPath));
			go.name = modalName;
			this.Unmute ("Modal.Open");
		}

		private void Close(){
			if(stack.Count > 1){
				//スタックの最後の要素を削除、それから最後の要素を使ってOpen!!
				//これが出来るのもスタックを使ったからこそ。
				stack.Pop();
				// Example: with stack [A, B], the two pops leave it empty, and Open(A) pushes A
				// back, giving [A] and a fresh A instance.
				Open(stack.Pop ());
			}else{
				stack.Clear();
				this.Publish ("Modal.CloseEnd");
				isRunning = false;
			}
		}

		private void CloseAll(){
			stack.Clear();
			// With the stack already cleared, Close sees one or none and publishes CloseEnd.
			this.Publish ("Modal.Close");
		}

		void Update()
		{
			if( Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape) ) {
				if (!isEscapeKeyEnable) return;
				EscapeKeyExecution ();
			}
		}

		private void EscapeKeyExecution()
		{
			// Cleared first so repeated presses are ignored until Modal.Close or
			// Modal.OnClickEscapeKey turns it back on.
			isEscapeKeyEnable = false;

			if(ErrorModalController.isRunning){
				isEscapeKeyEnable = true;
				return;
			}

			if(isRunning){
				CloseAll ();
				isEscapeKeyEnable = true;
			}else {
				// With no modal open, the back key returns to Menu, and does nothing when already
				// on Menu. The flag stays off while Menu loads.
				EscapeKeyExecutionLast ();
				return;
			}

		}

		private void EscapeKeyExecutionLast()
		{
			if(SceneManager.GetActiveScene().name.Equals(SceneChanger.Scene.Menu.ToString())){
				isEscapeKeyEnable = true;
				return;
			}else{
				SceneLoader.LoadLevel
				(
					SceneChanger.Scene.Menu.ToString()
				);
			}
		}

		private void SetSubscribeForAndroid(){
			this.Subscribe ("Modal.Close", () => {
				isEscapeKeyEnable = true;
			});
			this.Subscribe<bool> ("Modal.OnClickEscapeKey", (bool enable) => {
				isEscapeKeyEnable = enable;
			});
		}
	}
}
