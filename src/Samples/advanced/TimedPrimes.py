# Finds the prime numbers below a limit with a generator and a class,
# and times the search with a .NET Stopwatch.
import clr
clr.AddReference("System")
from System.Diagnostics import Stopwatch


class PrimeFinder:
    def __init__(self, limit):
        self.limit = limit

    def primes(self):
        found = []
        for n in range(2, self.limit):
            if all(n % p for p in found if p * p <= n):
                found.append(n)
                yield n


if __name__ == "__main__":
    watch = Stopwatch.StartNew()
    primes = list(PrimeFinder(1000).primes())
    watch.Stop()
    print(len(primes), "primes below 1000, the last is", primes[-1])
    print("Search took", watch.ElapsedMilliseconds, "ms")
