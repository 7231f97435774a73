#!/usr/bin/env python3
"""Stand-in for the Wixel USB radio and the 3pi robots 0, 1 and 2 on the device end of the
serial pair that with-serial makes.

The radio: the pair 0x00, channel tunes it to the robot whose channel that is (100 + 10 x id);
every other byte goes to the tuned robot, which takes it less one. A robot acts on halt, resume,
new position, new goal and relayed position records; on SIG_DONE it moves one grid step toward
its goal (unless halted) and answers, unshifted, with its own record and SIG_DONE. Each thing a
robot receives or sends is printed as a line.

Usage: robots.py DEVICE
"""
import os
import sys
import time

ROBOT_COUNT = 3
SIG_HALT, SIG_RESUME, SIG_NEW_POSITION, SIG_NEW_GOAL, SIG_POSITIONS, SIG_DONE = 4, 5, 6, 7, 8, 9
ANSWER_SECONDS = 0.25  # how long a robot takes to answer, moving or not


def step(a, b):
    return a + (b > a) - (b < a)


class Robot:
    def __init__(self, id):
        self.id = id
        self.x, self.y = 0, 0
        self.goal = None
        self.halted = False
        self.others = {}  # id -> (x, y) as relayed by the coordinator
        self.pending = []  # bytes of a command not yet complete

    def say(self, text):
        print("robot %d: %s" % (self.id, text), flush=True)

    def receive(self, byte):
        """Takes one byte of a burst; returns the answer to send once the burst is done."""
        self.pending.append(byte)
        first = self.pending[0]
        if first & 15 == SIG_POSITIONS:
            if len(self.pending) < 3:
                return None
            self.others[first >> 4] = (self.pending[1], self.pending[2])
            self.say("robot %d is at (%d, %d)" % (first >> 4, self.pending[1], self.pending[2]))
        elif first in (SIG_NEW_POSITION, SIG_NEW_GOAL):
            if len(self.pending) < 2:
                return None
            place = (self.pending[1] >> 4, self.pending[1] & 15)
            if first == SIG_NEW_POSITION:
                self.x, self.y = place
                self.say("position set to (%d, %d)" % place)
            else:
                self.goal = place
                self.say("destination set to (%d, %d)" % place)
        elif first == SIG_HALT:
            self.halted = True
            self.say("halt")
        elif first == SIG_RESUME:
            self.halted = False
            self.say("resume")
        elif first == SIG_DONE:
            self.pending = []
            return self.answer()
        else:
            self.say("unknown byte %d" % first)
        self.pending = []
        return None

    def answer(self):
        if not self.halted and self.goal is not None:
            if self.x != self.goal[0]:
                self.x = step(self.x, self.goal[0])
            else:
                self.y = step(self.y, self.goal[1])
        time.sleep(ANSWER_SECONDS)
        self.say("answers (%d, %d)%s" % (self.x, self.y, " halted" if self.halted else ""))
        return bytes([(self.id << 4) | SIG_POSITIONS, self.x, self.y, SIG_DONE])


def main(device):
    fd = os.open(device, os.O_RDWR | os.O_NOCTTY)
    robots = [Robot(i) for i in range(ROBOT_COUNT)]
    tuned = None
    while True:
        try:
            data = os.read(fd, 1)
        except OSError:  # the other end of the pair is gone
            return
        if not data:
            return
        if data[0] == 0:
            channel = os.read(fd, 1)[0]
            id = (channel - 100) // 10
            tuned = robots[id] if channel >= 100 and (channel - 100) % 10 == 0 and id < ROBOT_COUNT else None
            print("radio: channel %d (%s)" % (channel, "robot %d" % id if tuned else "no robot"), flush=True)
        elif tuned is not None:
            reply = tuned.receive(data[0] - 1)
            if reply:
                os.write(fd, reply)


if __name__ == "__main__":
    main(sys.argv[1])
