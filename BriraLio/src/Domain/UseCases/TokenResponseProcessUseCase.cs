/*
 * Reconciles push-notification topic subscriptions with a login token response, and stores the
 * driver id and groups in preferences. It starts by treating every currently subscribed topic as
 * one to drop. Each wanted topic is then either removed from that drop list, if already
 * subscribed, or queued for subscription. The wanted topics are a per-driver topic, a shared base
 * topic, and one topic per entry in the pipe-separated Groups string.
 */
using BriraLio.Data.API.BriraLioAPI.Responses;
using BriraLio.Domain.UseCases.Base;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PanCardView.Extensions;
using Plugin.FirebasePushNotification;

namespace BriraLio.Domain.UseCases
{
    public class TokenResponseProcessUseCase : UseCase<Task>
    {
        private readonly TokenResponse tokenResponse;

        public TokenResponseProcessUseCase(TokenResponse tokenResponse)
        {
            this.tokenResponse = tokenResponse;
        }

        public override async Task Use()
        {
            string[] subscribedTopics = CrossFirebasePushNotification.Current.SubscribedTopics;
            List<string> newTopicsList = new List<string>();
            // This is a copy, so removals from it leave subscribedTopics intact; the lookups below
            // still search subscribedTopics.
            List<string> deleteTopicsList = subscribedTopics.ToList();

            Xamarin.Essentials.Preferences.Set("Driver_ID", tokenResponse.Driver_ID.ToString());

            // For example, Driver_ID 42 gives the topic "rmpiap42".
            string topic = "rmpiap" + tokenResponse.Driver_ID;

            if (-1 < subscribedTopics.FindIndex(topic))
            {
                deleteTopicsList.Remove(topic);
            }
            else
            {
                newTopicsList.Add(topic);
            }

            topic = "rmpiag";

            if (-1 < subscribedTopics.FindIndex(topic))
            {
                deleteTopicsList.Remove(topic);
            }
            else
            {
                newTopicsList.Add(topic);
            }

            // When Groups is null, the Groups preference keeps its previous value. Any group
            // topics subscribed earlier stay in the drop list and get unsubscribed.
            string groups = tokenResponse.Groups;

            if (null != groups)
            {
                Xamarin.Essentials.Preferences.Set("Groups", groups);

                // For example, "5||9" yields "5" and "9", giving topics "rmpiag5" and "rmpiag9";
                // the empty entry is dropped.
                string[] groupsList = groups.Split(new[] { '|' },
                    StringSplitOptions.RemoveEmptyEntries);

                foreach (string group in groupsList)
                {
                    topic = "rmpiag" + group;

                    if (-1 < subscribedTopics.FindIndex(topic))
                    {
                        deleteTopicsList.Remove(topic);
                    }
                    else
                    {
                        newTopicsList.Add(topic);
                    }
                }
            }

            // The two arrays never overlap. A topic is added to the new list only when it is
            // absent from the current subscriptions, while the drop list starts as exactly those
            // subscriptions.
            CrossFirebasePushNotification.Current.Subscribe(newTopicsList.ToArray());
            CrossFirebasePushNotification.Current.Unsubscribe(deleteTopicsList.ToArray());
            Console.WriteLine("FPN SUBSCRIBED NEW TOPICS : " + string.Join(",", newTopicsList.ToArray()));
            Console.WriteLine("FPN UNSUBSCRIBED TOPICS   : " + string.Join(",", deleteTopicsList.ToArray()));
        }
    }
}
