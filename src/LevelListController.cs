/// <summary>
/// The touch (non-TV) level list: the same strip as LevelListControllerPC, whose Selected flag
/// only the TV load button reads.
/// </summary>
public class LevelListController : LevelListControllerPC {
}
