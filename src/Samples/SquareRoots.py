# Prints a small table of numbers with their squares and square roots,
# using the built-in math module.
import math

for n in range(1, 11):
    print("{0:3d} {1:5d} {2:8.4f}".format(n, n * n, math.sqrt(n)))
