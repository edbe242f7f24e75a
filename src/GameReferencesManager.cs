/*
 * Holds the references that level objects look up globally: the current GameScene and the last
 * Roller registered by it.
 */
public class GameReferencesManager {

    private static GameReferencesManager instance;

    private GameScene gameScene;
    private Roller roller;

    public static GameReferencesManager getInstance {
        get {
            if (instance == null) {
                instance = new GameReferencesManager();
            }
            return instance;
        }
    }

    public void setGameScene(GameScene gameScene) {
        this.gameScene = gameScene;
    }

    public GameScene getGameScene() {
        return gameScene;
    }

    public void setRoller(Roller roller) {
        this.roller = roller;
    }

    public Roller getRoller() {
        return roller;
    }
}
