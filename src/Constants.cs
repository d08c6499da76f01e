/// <summary>
/// The enums the scripts and the scenes share.
/// </summary>
public static class Constants {
	public enum Direction {
		LEFT,
		RIGHT
	}

	public enum TypeBullet {
		NONE,
		MASK,
		MONEY,
		FRUIT,
		BOMB
	}

	public enum TypeMoney {
		MONEY,
		BAD_MONEY,
		CAT,
		CROW,
		FROG
	}

	public enum Difficulty {
		EASY,
		MEDIUM,
		HARD
	}
}
