using System.Collections.Generic;

/// <summary>
/// The event mission results as the result lists draw them; each carries its reward
/// {"item_id", "kind", "item_num"}.
/// </summary>
public class EventMissionDataList {
    public class BaseData {
        public int itemId;
        public int kind;
        public int itemNum;

        public BaseData(Dictionary<string, object> data) {
            itemId = data["item_id"].ToInt();
            kind = data["kind"].ToInt();
            itemNum = data["item_num"].ToInt();
        }

        public virtual string ClearText() {
            return string.Empty;
        }

        public RewardView Reward() {
            return new RewardView(itemId, kind, itemNum);
        }
    }

    /// <summary>
    /// A category's bingo: "bingo_num" lines made.
    /// </summary>
    public class Bingo : BaseData {
        public int bingoNum;

        public Bingo(Dictionary<string, object> data) : base(data) {
            bingoNum = data["bingo_num"].ToInt();
        }

        public override string ClearText() {
            return L10n.Format("{0}ビンゴ達成！", bingoNum);
        }
    }

    /// <summary>
    /// Every category completed.
    /// </summary>
    public class Comp : BaseData {
        public Comp(Dictionary<string, object> data) : base(data) {
        }

        public override string ClearText() {
            return L10n.Get("ぜんぶのミッションをコンプリート！");
        }
    }

    /// <summary>
    /// A mission cleared in this run: its "name".
    /// </summary>
    public class Cleared : BaseData {
        public string name;

        public Cleared(Dictionary<string, object> data) : base(data) {
            name = data["name"].ToString();
        }

        public override string ClearText() {
            return name;
        }
    }

    /// <summary>
    /// The extra mission opened after completing: its "name" and "is_clear" ("1" once cleared).
    /// </summary>
    public class Extra : Cleared {
        private bool isClear;

        public Extra(Dictionary<string, object> data) : base(data) {
            isClear = data["is_clear"].ToString().Equals("1");
        }

        public bool IsCleared() {
            return isClear;
        }
    }
}
