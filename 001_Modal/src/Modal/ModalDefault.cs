/*
 * A concrete ModalBase that adds nothing, for modal prefabs that need only the shared close
 * handling.
 */
using GalmeNo;
using Kuchen;
using UnityEngine;

namespace Modal{
	public class ModalDefault : ModalBase {

	}
}
