/*
 * Each click publishes, on the VOICE single-play topic, a name picked by
 * AudioUtil.GetRandomAudioName for wordType; a new pick is made on every click.
 */
using System;
using GalmeNo;
using Kuchen;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class OnClickRandomVOICE : MonoBehaviour {

	public AudioUtil.Words wordType;
	private Button button;

	private void Awake(){
		button = GetComponent<Button>();
		button.onClick.AddListener (()=>{
			this.Publish("Audio.Play.Single.VOICE", AudioUtil.GetRandomAudioName(wordType));
		});
	}
}
