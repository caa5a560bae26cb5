/*
 * Keeps a key-to-value store that is reached only through topics, and Set overwrites an existing
 * key. Replies go out on a topic suffixed with the key, so the asker must subscribe to
 * "Topic.Temp.Result.<key>" or "Topic.Temp.Contains.<key>" before publishing. Request sends
 * nothing for a missing key.
 */
using System.Collections.Generic;
using UnityEngine;
using Kuchen;

public class TemporayParameterController : MonoBehaviour
{
	Dictionary<string,object> dict;

	void
	Awake()
	{
		dict = new Dictionary<string,object>();

		this.Subscribe<string,object>("Topic.Temp.Set",
		(key,value) => this.dict[key] = value);

		this.Subscribe<string>("Topic.Temp.Remove",
		key => {
			if(!this.dict.ContainsKey(key)) return;
			this.dict.Remove(key);
		});

		this.Subscribe<string>("Topic.Temp.Contains",
		key =>
		this.Publish("Topic.Temp.Contains."+key,
		             this.dict.ContainsKey(key)));


		this.Subscribe<string>("Topic.Temp.Request",
		key => {
			if(!this.dict.ContainsKey(key)) return;
			this.Publish("Topic.Temp.Result."+key, this.dict[key]);
		});
	}
}
