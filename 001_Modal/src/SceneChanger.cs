/*
 * A button that publishes its nextScene on "SceneChange". Every SceneChanger that subscribed in
 * Start loads the published scene by its enum name, so the enum names must match the scene names.
 * Destroying one unloads all AssetLoader assets and clears the audio cache.
 */
using System;
using GalmeNo;
using Kuchen;
using UnityEngine;



public class SceneChanger: ButtonBase {

	public enum Scene{
		Dummy,
		Title,
		UserRegist,
		Menu,
		Game,
		Tutorial,
		Session,
		Battle,
		Download,
		BattleResult,
		PreBattle,
		EventUfo,
		Gacha,
	};
	public Scene nextScene = Scene.Menu;

	protected override string onClickTopic{
		get{ return "SceneChange"; }
	}

	private void Start(){
		this.Subscribe<Scene>(onClickTopic, nextScene => {
			SceneChange(nextScene);
		});
	}

	protected override void OnClick () {
		this.Publish<Scene>(onClickTopic, nextScene);
	}



	private void SceneChange(Scene scene){
		SceneLoader.LoadLevel(scene.ToString());

	}
	private void OnDestroy(){
		AssetLoader.UnloadAll();
		AudioPlayer.ClearCache();
	}
}
