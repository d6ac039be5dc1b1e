public enum CameState
{
    Follow,
    EndWave     // moves the camera to the player at speedEndWave, then back to Follow
}
