/*
 * Each click publishes audioName on the SE or VOICE single-play topic chosen by audioType; a value
 * outside those two sends it to "Error.WithMessage" instead.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Kuchen;

[RequireComponent(typeof(Button))]
public class OnClickAudio : MonoBehaviour {
	public enum AudioType{
		SE,				
		VOICE
	}

	public AudioType audioType;
	public string audioName;
	private Button button;

	private void Awake(){
		button = GetComponent<Button>();
		button.onClick.AddListener (()=>{
			this.Publish(GetTopic(), audioName);
		});
	}

	private string GetTopic(){
		switch(audioType){
		case AudioType.SE:
		    return "Audio.Play.Single.SE";                     
		case AudioType.VOICE:
			return "Audio.Play.Single.VOICE";
		default:
			return "Error.WithMessage";

		}
	}
}
