using System.Collections.Generic;
using Kuchen;
using UnityEngine;

namespace Modal {
	/// <summary>
	/// A draw's confirm: shows the draw kept as "ModalGachaConfirm" and, on OK, hands it on to the
	/// gacha controller when the player can pay it, else opens the shortage notice.
	/// </summary>
	public abstract class ModalGachaConfirmBase : ModalBase {
		public GachaController.GachaTypeExec gachaTypeExec;
		public GachaUserData gachaUserData;

		Dictionary<string, object> param;

		protected override void OnAwake() {
			this.Subscribe<Dictionary<string, object>>("Topic.Temp.Result.ModalGachaConfirm", (param__) => {
				param = param__;
				gachaTypeExec = (GachaController.GachaTypeExec)param["gachaTypeExec"].ToInt();
				gachaUserData = (GachaUserData)param["gachaUserData"];
				SetView();
			}).Once();
		}

		void Start() {
			this.Publish<string>("Topic.Temp.Request", "ModalGachaConfirm");
		}

		protected virtual bool IsValidatePrice() {
			return false;
		}

		protected virtual void SetView() {}

		/// <summary>
		/// The currency the draw pays.
		/// </summary>
		protected virtual ModalItemShortage.ShortageKind shortageKind {
			get { return ModalItemShortage.ShortageKind.Medal; }
		}

		public void ButtonOk() {
			if (!IsValidatePrice()) {
				this.Publish<string, ModalItemShortage.ShortageKind>("Topic.Temp.Set", "ModalItemShortage", shortageKind);
				this.Publish<string>("Modal.Open", ButtonModalOpen.Modal.ModalItemShortage.ToString());
				return;
			}
			this.Publish<Dictionary<string, object>>("Gacha.Api.Request.GachaExec", param);
		}
	}
}
