using System.Collections.Generic;

/// <summary>
/// The categories (characters) of the event missions as the result lists draw them.
/// </summary>
public class EventMissionDataCategory {
    public class BaseCategory {
        public int categoryId;
        public string name;
    }

    /// <summary>
    /// The category's sprite, for example "category_3".
    /// </summary>
    public static string SpriteName(int categoryId) {
        return string.Format("category_{0}", categoryId);
    }

    /// <summary>
    /// A category as the server sends it: {"category_id", "name"}.
    /// </summary>
    public class Bingo : BaseCategory {
        public Bingo(Dictionary<string, object> data) {
            categoryId = data["category_id"].ToInt();
            name = data["name"].ToString();
        }
    }

    /// <summary>
    /// The row of all categories completed; it has no category of its own.
    /// </summary>
    public class Comp : BaseCategory {
        public Comp() {
            categoryId = 0;
            name = L10n.Get("コンプリート");
        }
    }

    /// <summary>
    /// A category heading its cleared missions.
    /// </summary>
    public class Status : Bingo {
        public Status(Dictionary<string, object> data) : base(data) {
        }
    }
}
