/*
 * The news shown on the home page, under data.news.
 */
using System.Collections.Generic;

[System.Serializable]
public class ResponseNewsList
{
    public NewsObjs data = new NewsObjs();
}

[System.Serializable]
public class NewsObjs
{
    public List<News> news = new List<News>();
}

[System.Serializable]
public class News
{
    public int id;
    public string title;
    public string detail;
    public string image_url;
}
