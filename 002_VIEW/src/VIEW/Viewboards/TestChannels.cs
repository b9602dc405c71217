/*
 * Builds four test channels when its singleton is created: the first two wrap the MovieTexture
 * fields of the TestMovie on the GameController-tagged object, the last two stream from URLs. Each
 * decoder comes from ContentFactory and is assigned to a channel that ChannelGuide creates under
 * the same name.
 */
using UnityEngine;
using VIEW.Viewboards;

namespace VIEW.Viewboards
{
    public class TestChannels
    {
        /// <summary>
        /// The static initializer calls init, so the GameController object with a TestMovie must
        /// exist by the time it runs, or init throws NullReferenceException.
        /// </summary>
        private static TestChannels instance = new TestChannels();
        private TestChannels()
        {
            init();
        }
        public static TestChannels Instance { get { return instance; }}
        /// <summary>
        /// Index 0 stays empty and never gets a channel; entries 1 to 4 are the names init uses.
        /// </summary>
        public string[] channels = new string[] {
                string.Empty,           // 0
                "test1",                // 1
                "test2",                // 2
                "test3",                // 3
                "test4"};               // 4

        private void init()
        {
            GameObject g = GameObject.FindGameObjectWithTag("GameController");
            TestMovie tm = g.GetComponent<TestMovie>();

            // create channels and decoders for channel test1
            IDecoder decoder1 = ContentFactory.Instance.Movie(channels[1], tm.movie1);
            Channel channel = ChannelGuide.Instance.CreateChannel(channels[1]);
            channel.decoder = decoder1;

            // create channels and decoders for channel test2
            IDecoder decoder2 = ContentFactory.Instance.Movie(channels[2], tm.movie2);
            channel = ChannelGuide.Instance.CreateChannel(channels[2]);
            channel.decoder = decoder2;

            // create channels and decoders for channel test3
            IDecoder decoder3 = ContentFactory.Instance.MovieStreaming(channels[3], "http://www.unity3d.com/webplayers/Movie/sample.ogg");
            channel = ChannelGuide.Instance.CreateChannel(channels[3]);
            channel.decoder = decoder3;

            // create channels and decoders for channel test4
            IDecoder decoder4 = ContentFactory.Instance.MovieStreaming(channels[4], "http://techslides.com/demos/sample-videos/small.ogv");
            channel = ChannelGuide.Instance.CreateChannel(channels[4]);
            channel.decoder = decoder4;
        }
    }
}
