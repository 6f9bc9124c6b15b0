// Stand-in for Easy Save 3 (outside library): where a store lives, a file under persistentDataPath or the
// in-memory cache.
public class ES3Settings
{
    public ES3.Location location = ES3.Location.File;
    public string path = "SaveFile.es3";

    public ES3Settings(ES3.Location location)
    {
        this.location = location;
    }

    public ES3Settings(string path)
    {
        this.path = path;
    }
}
