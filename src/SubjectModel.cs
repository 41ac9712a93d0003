/*
 * Stores quiz entries, each a question, its options and an answer, under integer keys starting at
 * 0 in the order they are added. Each getter returns null for a key that has no entry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SubjectModel {
    /// <summary>
    /// Subject is a struct, so each lookup copies it. The options array is still the same stored
    /// instance, so changes a caller makes to it show up in the model.
    /// </summary>
    private struct Subject {
        public String question;
        public String[] options;
        public String answer;

        public Subject(string question, string[] options, string answer) {
            this.question = question;
            this.options = options;
            this.answer = answer;
        }
    }

    /// <summary>
    /// Each added subject takes the next key, so a key freed by RemoveSubject is not given again.
    /// </summary>
    private Dictionary<int, Subject> m_subjects = new Dictionary<int, Subject>();
    private int m_nextKey;

    public int Count {
        get {
            return m_subjects.Count;
        }
    }

    public void AddSubject(String question, String[] options, String answer) {
        Subject topic = new Subject(question, options, answer);
        m_subjects.Add(m_nextKey++, topic);
    }

    public void RemoveSubject(int index) {
        // The guard compares the key with Count rather than with the keys themselves. For example,
        // with 3 entries, RemoveSubject(4) returns early, while Remove on a key that is not
        // present does nothing.
        if (index > m_subjects.Count) {
            return;
        }

        m_subjects.Remove(index);
    }

    /// <summary>
    /// The nullable return lets each getter tell a missing key apart from a stored entry whose
    /// fields are null.
    /// </summary>
    private Subject? GetValue(int index) {
        Subject topic;
        if (m_subjects.TryGetValue(index, out topic)) {
            return topic;
        } else {
            return null;
        }
    }

    /// <summary>
    /// Both a missing key and a stored null question return null here.
    /// </summary>
    public String GetQuestion(int index) {
        Subject? topic = GetValue(index);
        if (topic != null) {
            return topic.Value.question;
        }
        return null;
    }

    public String[] GetOptions(int index) {
        Subject? topic = GetValue(index);
        if (topic != null) {
            return topic.Value.options;
        }
        return null;
    }

    public String GetAnswer(int index) {
        Subject? topic = GetValue(index);
        if (topic != null) {
            return topic.Value.answer;
        }
        return null;
    }
}
