/*
 * Modal opened when gacha data has gone out of date. On Start it publishes "Button.SetEnabled"
 * with true so buttons can be pressed again.
 */
using Cosplayers;
using UnityEngine;
using UnityEngine.UI;
using Kuchen;
using EasyMVC;
using EasyMVC.AppCore;
using EasyMVC.Scene;
using EasyMVC.Scene.AppCore;
using EasyMVC.Service.Wap;
using EasyMVC.UIKit;
using GalmeNo;

namespace Modal {
	// 更新
	public class ModalGachaDataUpdate : ModalBaseInvalidEscapeKey {
		/// <summary>
		/// OnAwake is left empty, so none of the setup runs that other modals do here.
		/// </summary>
		protected override void OnAwake() {}

		// Use this for initialization
		void Start () {
			this.Publish<bool>("Button.SetEnabled", true);
		}
	}
}
